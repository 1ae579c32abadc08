/* Stand-in for the fingerprint algorithm library (ARTH_DLL.dll), on the templates of finger.h. */
#include "finger.h"

/* The template of a 256x288 sensor image; 0 is success. */
int GenChar(const unsigned char *image, unsigned char *feature)
{
    finger_template(image, feature);
    return 0;
}

/* The score, 0 to 100, of two templates. */
int Match2Fp(const unsigned char *a, const unsigned char *b)
{
    return finger_score(a, b);
}

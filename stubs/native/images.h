/* The image decoder of the stand-ins that read pictures: stb_image (Debian's libstb-dev). */
#ifndef IMAGES_H
#define IMAGES_H
#define STB_IMAGE_IMPLEMENTATION
#define STBI_ONLY_JPEG
#define STBI_ONLY_PNG
#define STBI_ONLY_BMP
#include <stb/stb_image.h>
#endif

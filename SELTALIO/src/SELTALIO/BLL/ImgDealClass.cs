using Twain.MyControls;

namespace SELTALIO.BLL
{
    /// <summary>
    /// One entry of the image editor's history: the temp file of the image it applies to, what was
    /// done and its argument (an angle, rectangles, a clip file and its rectangle).
    /// </summary>
    public class ImgDealClass
    {
        public string ImgFile;
        public ImgDealType DealType;
        public object Arg;

        public ImgDealClass(string imgFile, ImgDealType dealType, object arg)
        {
            this.ImgFile = imgFile;
            this.DealType = dealType;
            this.Arg = arg;
        }
    }
}

// FormImgRotation names this namespace in a using-line; nothing of it is used.
namespace SELTALIO.BaseToolFuntion
{
}

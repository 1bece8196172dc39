/*
 * Names three kinds of Imgur link: image, album or gallery.
 */
namespace Common
{
    public enum ImgurLinkType
    {
        Image,
        Album,
        Gallery
    }
}

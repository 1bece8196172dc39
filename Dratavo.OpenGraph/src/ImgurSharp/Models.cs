// The Imgur API's JSON answers (data wrapper, image, album, gallery album), as the app reads them.
namespace Dratavo.OpenGraph.ImgurSharp.Models.Base
{
	public abstract class BaseImgurData
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public string Link { get; set; }
	}
}

namespace Dratavo.OpenGraph.ImgurSharp.Models
{
	public class ImgurResponse<T>
	{
		public T Data { get; set; }
		public bool Success { get; set; }
		public int Status { get; set; }
	}

	public class ImgurImage : Base.BaseImgurData { }
	public class ImgurAlbum : Base.BaseImgurData { }
	public class ImgurGalleryAlbum : Base.BaseImgurData { }
}

/*
 * Extension methods that load images into views through two libraries. LoadImageAsync builds an
 * FFImageLoading request for ImageViewAsync targets, while the other methods chain Picasso
 * requests onto plain ImageViews. Each Picasso helper scales the image to the view with Fit and
 * differs only in transformation, cropping and fallback drawable.
 */
using Android.Graphics;
using Android.Widget;
using FFImageLoading.Transformations;
using FFImageLoading.Views;
using FFImageLoading.Work;
using Squareup.Picasso;
using ITransformation = FFImageLoading.Work.ITransformation;

namespace Dalvoza.Android.Extensions
{
	public static class PicassoExtensions
	{
		/// <summary>
		/// One shared circle transformation instance, which the grid adapters pass on every row
		/// load instead of creating a new one per call.
		/// </summary>
		public static CircleTransformation CircleTransformation = new CircleTransformation();

		public static void LoadImageAsync(this ImageViewAsync target, string imageUrl, int placeholder = -1, ITransformation transformation = null)
		{
			var parameter = FFImageLoading.ImageService.LoadUrl(imageUrl);
			if (placeholder > 0)
			{
				parameter = parameter.LoadingPlaceholder($"drawable://{placeholder.ToString()}", ImageSource.CompiledResource);
			}

			if (transformation != null)
			{
				parameter = parameter.Transform(transformation);
			}
			// Into starts the load, so every option must be chained before this call.
			parameter.Into(target);
		}

		/// <summary>
		/// Margin and radius come from dimension resources, truncated to whole pixels by the int
		/// cast. A null, empty or blank URL is passed to Picasso as null, and errorResource serves
		/// as both placeholder and error image.
		/// </summary>
		public static void RoundedFit(this ImageView target, string url, int errorResource = Resource.Color.avatar_placeholder)
		{
			Picasso.With(target.Context)
				.Load(string.IsNullOrWhiteSpace(url) ? null : url)
				.Fit()
				.Transform(
					new RoundedTransformation(
						(int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_margin),
						(int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_radius)
					)
				)
				.Error(errorResource)
				.Placeholder(errorResource)
				.Into(target);
		}

		/// <summary>
		/// Loads a bundled resource, so no error or placeholder drawable is set.
		/// </summary>
		public static void RoundedFit(this ImageView target, int imageResource)
		{
			Picasso.With(target.Context)
				.Load(imageResource)
				.Fit()
				.Transform(
					new RoundedTransformation(
						(int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_margin),
						(int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_radius)
					)
				)
				.Into(target);
		}

		public static void CircleFit(this ImageView target, string url, int errorResource = Resource.Color.avatar_placeholder)
		{
			Picasso.With(target.Context)
				.Load(string.IsNullOrWhiteSpace(url) ? null : url)
				.Fit()
				.Transform(new PicassoCircleTransformation())
				.Error(errorResource)
				.Placeholder(errorResource)
				.Into(target);
		}

		public static void CircleFit(this ImageView target, int imageResource)
		{
			Picasso.With(target.Context)
				.Load(imageResource)
				.Fit()
				.Transform(new PicassoCircleTransformation())
				.Into(target);
		}

		/// <summary>
		/// Like RoundedFit but with the larger margin and radius dimensions, no blank-URL check,
		/// and an error resource that the caller must supply.
		/// </summary>
		public static void MoreRoundedFit(this ImageView target, string url, int errorResource)
		{
			Picasso.With(target.Context)
			 .Load(url)
			 .Fit()
			 .Transform(
				 new RoundedTransformation(
					 (int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_margin_larger),
					 (int)target.Context.Resources.GetDimension(Resource.Dimension.profile_image_radius_larger)
				 )
			 )
			 .Error(errorResource)
			 .Placeholder(errorResource)
			 .Into(target);
		}

		/// <summary>
		/// CenterCrop with Fit scales the image to fill the view and crops what overflows.
		/// </summary>
		public static void CenterFit(this ImageView target, string url)
		{
			Picasso.With(target.Context)
				.Load(url)
				.CenterCrop()
				.Fit()
				.Into(target);
		}

		public static void Fit(this ImageView target, string url)
		{
			Picasso.With(target.Context)
				.Load(url)
				.Fit()
				.Into(target);
		}

		public static void Fit(this ImageView target, int imageResource)
		{
			Picasso.With(target.Context)
				.Load(imageResource)
				.Fit()
				.Into(target);
		}
	}
}

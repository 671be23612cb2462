// Stand-in for SkiaSharp.Views.Blazor (not served here): a component that raises OnPaintSurface
// with a SkiaSharp surface and sends the page what was painted. The library draws into a
// <canvas> through the browser; here the surface is a raster bitmap on the server and the page
// gets it as a PNG image, with the attributes given to the view (style, pointer handlers).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SkiaSharp.Views.Blazor
{
	public class SKCanvasView : ComponentBase
	{
		// No browser measures the element here, so the surface takes the size that the chart
		// dashboard lays out at until the page reports one.
		const int DefaultWidth = 600;
		const int DefaultHeight = 300;

		[Parameter]
		public Action<SKPaintSurfaceEventArgs> OnPaintSurface { get; set; }

		/// <summary>
		/// Whether the surface is in CSS pixels rather than device pixels; with no device here,
		/// both are the same.
		/// </summary>
		[Parameter]
		public bool IgnorePixelScaling { get; set; }

		[Parameter(CaptureUnmatchedValues = true)]
		public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

		/// <summary>
		/// Paints the surface again and sends the new picture to the page.
		/// </summary>
		public void Invalidate()
		{
			InvokeAsync(StateHasChanged);
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "img");
			builder.AddMultipleAttributes(1, AdditionalAttributes);
			builder.AddAttribute(2, "src", "data:image/png;base64," + Convert.ToBase64String(Paint()));
			builder.CloseElement();
		}

		byte[] Paint()
		{
			var info = new SKImageInfo(DefaultWidth, DefaultHeight, SKColorType.Rgba8888, SKAlphaType.Premul);
			using (var surface = SKSurface.Create(info))
			{
				surface.Canvas.Clear(SKColors.Transparent);
				OnPaintSurface?.Invoke(new SKPaintSurfaceEventArgs(surface, info));
				surface.Canvas.Flush();
				using (var image = surface.Snapshot())
				using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
					return data.ToArray();
			}
		}
	}
}

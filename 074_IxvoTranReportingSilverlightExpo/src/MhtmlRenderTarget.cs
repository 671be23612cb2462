/*
 * Extends the HTML render target to package a rendered report as one MHTML document. While
 * rendering, each distinct bitmap gets a placeholder URL and is recorded. Save then writes the
 * MIME header, a quoted-printable HTML part, and one base64 PNG part per recorded bitmap.
 * OnBeginRender must run before any image is processed, because it creates the map that both
 * OnProcessImage and Save depend on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using IxvoTran.Reporting.Silverlight.Imaging;

namespace IxvoTran.Reporting.Silverlight.Export
{
	public class MhtmlRenderTarget : HtmlRenderTargetBase
	{
		public MhtmlRenderTarget()
		{
			this.MetaTags["generator"] = "MHTML Exporter for IxvoTran.Reporting";
			this.SplitImageContent = false;
		}

		private int imageIndex;
		/// <summary>
		/// Maps each bitmap instance to its URL, so a bitmap used twice becomes a single MIME part.
		/// </summary>
		private Dictionary<BitmapSource, string> images;

		protected override void OnBeginRender()
		{
			base.OnBeginRender();

			this.imageIndex = 0;
			this.images = new Dictionary<BitmapSource, string>();
		}

		protected override void OnRenderHead(StringBuilder html)
		{
			base.OnRenderHead(html);

			html.AppendLine(string.Format(CultureInfo.InvariantCulture,
				"<meta content=\"text/html; charset=utf-8\" http-equiv=\"Content-Type\">"));
		}

		protected override void OnProcessImage(ImageEventArgs e)
		{
			base.OnProcessImage(e);

			if (this.images.ContainsKey(e.Image))
				e.Url = this.images[e.Image];
			else
			{
				string url = "http://{0}";
				url = string.Format(url, this.imageIndex++);

				this.images.Add(e.Image, url);
				e.Url = url;
			}

			e.IsProcessed = true;
		}

		public override void Save(Stream stream)
		{
			using (StreamWriter writer = new StreamWriter(stream))
			{
				string boundary = "----=_NextPart";

				StringBuilder info = new StringBuilder();
				info.AppendFormat("From: \"Saved by {0}\"\n", this.MetaTags[MetaTagNames.Generator]);
				info.AppendFormat("Subject: {0}\n", this.Title);
				info.AppendFormat("Date: {0}\n", DateTime.Now.ToString(CultureInfo.InvariantCulture));
				info.AppendFormat("MIME-Version: 1.0\n");
				info.AppendFormat("Content-Type: multipart/related; type=\"text/html\"; boundary=\"{0}\"\n", boundary);
				info.AppendFormat("X-MimeOLE:\n");

				// WriteLine after the trailing newline leaves a blank line, which ends the MIME
				// headers.
				writer.WriteLine(info.ToString());

				// Html
				{
					StringBuilder text = new StringBuilder();

					text.AppendFormat("--{0}\n", boundary);
					text.AppendFormat("Content-Type: text/html; charset=\"utf-8\"\n");
					text.AppendFormat("Content-Transfer-Encoding: quoted-printable\n");
					text.AppendFormat("Content-Location:\n");
					text.AppendLine();

					// Only equals signs and already-escaped spaces are rewritten into
					// quoted-printable form; all other text passes through unchanged.
					string html = this.GetHtml();
					// encode equals
					html = html.Replace("=", "=3D");
					// encode spaces
					html = html.Replace("%20", "=20");

					text.AppendLine(html);

					writer.WriteLine(text.ToString());
				}

				// Images
				StringBuilder images = new StringBuilder();
				foreach (BitmapSource image in this.images.Keys)
				{
					string url = this.images[image];

					// Each image's URL is written as both its Content-ID and its Content-Location,
					// matching the URL handed out in OnProcessImage.
					images.AppendFormat("--{0}\n", boundary);
					images.AppendFormat("Content-Type: image/png\n");
					images.AppendFormat("Content-ID: <{0}>\n", url);
					images.AppendFormat("Content-Transfer-Encoding: base64\n");
					images.AppendFormat("Content-Location: {0}\n", url);
					images.AppendLine();

					try
					{
						byte[] buffer = null;
						if ((image.PixelWidth != 0) && (image.PixelHeight != 0))
						{
							WriteableBitmap writeableBitmap = new WriteableBitmap(image);
							EditableImage editableImage = new EditableImage(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight);
							for (int y = 0; y < writeableBitmap.PixelHeight; y++)
							{
								for (int x = 0; x < writeableBitmap.PixelWidth; x++)
								{
									// Pixels holds one packed ARGB int per pixel in row-major
									// order; the shifts extract red, green, blue and alpha bytes
									// and pass them in that order.
									int pixel = writeableBitmap.Pixels[writeableBitmap.PixelWidth * y + x];
									editableImage.SetPixel(x, y,
										(byte)((pixel >> 16) & 0xFF),
										(byte)((pixel >> 8) & 0xFF),
										(byte)((pixel >> 0) & 0xFF),
										(byte)((pixel >> 24) & 0xFF));
								}
							}

							Stream imageStream = editableImage.GetStream();

							buffer = new byte[imageStream.Length];
							imageStream.Read(buffer, 0, (int)imageStream.Length);
						}

						StringBuilder content = new StringBuilder(Convert.ToBase64String(buffer));

						// Add a newline on every 80 characters
						if (this.SplitImageContent)
						{
							// Inserting from the last multiple of 80 backwards keeps the earlier
							// offsets valid; for example, 200 characters get breaks at 160 and
							// then at 80.
							for (int i = content.Length / 80; i > 0; i--)
								content.Insert(80 * i, '\n');
						}

						images.AppendLine(content.ToString());
					}
					catch
					{
					}
				}

				writer.WriteLine(images);

				// The closing boundary with trailing dashes ends the multipart body, and disposing
				// the writer afterwards also closes the passed-in stream.
				writer.WriteLine("--{0}--", boundary);

				writer.Flush();
			}
		}

		public bool SplitImageContent
		{
			get;
			set;
		}
	}
}

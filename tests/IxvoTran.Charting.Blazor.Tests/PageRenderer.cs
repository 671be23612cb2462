using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.JSInterop;
using SkiaSharp;

namespace IxvoTran.Charting.Blazor.Tests
{
	/// <summary>
	/// The framework's renderer as a page's interactive session drives it: it renders a component,
	/// keeps the picture the canvas view last sent and the pointer handlers of its image, and
	/// dispatches pointer events to them.
	/// </summary>
	sealed class PageRenderer : Renderer
	{
		readonly Dictionary<string, ulong> handlers = new Dictionary<string, ulong>();

		public PageRenderer()
			: base(new ServiceCollection().AddSingleton<IJSRuntime, NoScripts>().BuildServiceProvider(),
				NullLoggerFactory.Instance)
		{
		}

		public override Dispatcher Dispatcher { get; } = Dispatcher.CreateDefault();

		public string ImageSource { get; private set; }

		public Task<T> RenderAsync<T>() where T : IComponent
		{
			return Dispatcher.InvokeAsync(async () =>
			{
				var component = (T)InstantiateComponent(typeof(T));
				await RenderRootComponentAsync(AssignRootComponentId(component));
				return component;
			});
		}

		public Task PointerAsync(string eventName, double x, double y)
		{
			return Dispatcher.InvokeAsync(() => DispatchEventAsync(handlers[eventName], null,
				new PointerEventArgs { OffsetX = x, OffsetY = y }));
		}

		public SKBitmap Picture()
		{
			string base64 = ImageSource.Substring(ImageSource.IndexOf(',') + 1);
			return SKBitmap.Decode(Convert.FromBase64String(base64));
		}

		protected override Task UpdateDisplayAsync(in RenderBatch batch)
		{
			for (int i = 0; i < batch.ReferenceFrames.Count; i++)
			{
				RenderTreeFrame frame = batch.ReferenceFrames.Array[i];
				if (frame.FrameType != RenderTreeFrameType.Attribute)
					continue;
				if (frame.AttributeName == "src")
					ImageSource = (string)frame.AttributeValue;
				else if (frame.AttributeEventHandlerId != 0)
					handlers[frame.AttributeName] = frame.AttributeEventHandlerId;
			}
			return Task.CompletedTask;
		}

		// The dashboard's module import fails here as in the browser (its script is absent); the
		// session goes on.
		protected override void HandleException(Exception exception)
		{
			if (!(exception is JSException))
				throw exception;
		}

		/// <summary>
		/// The page's scripts: the dashboard's Dashboard.razor.js module is absent.
		/// </summary>
		sealed class NoScripts : IJSRuntime
		{
			public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
				=> throw new JSException("Dashboard.razor.js is absent");

			public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
				=> throw new JSException("Dashboard.razor.js is absent");
		}
	}
}

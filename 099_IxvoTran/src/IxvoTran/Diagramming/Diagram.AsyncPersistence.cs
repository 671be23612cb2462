using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace IxvoTran.Diagramming
{
 public partial class Diagram : DiagramBase, IItemFactory, IPersists
 {
  // A private SharedStateHolder (two static fields of a StateStore type that stands in no
  // source and that nothing read) was here; it is not kept.

  // SaveToFileAsync(string) and SaveToFileAsync(string, bool) stand in Diagram.cs too, whose
  // pair saves through SaveToStreamAsync like SaveToFile and LoadFromFileAsync do; this pair
  // (a clone saved on a worker thread through CloneWorker) was the duplicate definition and is
  // not kept.

  /// <summary>
  /// Serializes asynchronously the diagram to an XML file 
  /// having the specified name.
  /// </summary>
  /// <param name="file">The name of the file.</param>
  /// <returns>A task object that represents the asynchronous operation.</returns>
  public async Task SaveToXmlAsync(string file)
  {
   var worker = new SerializeFileWorker();
   worker.TagOwner = this;
   worker.Path = file;
   worker.SaveTarget = Clone();
   // Subscribed before the work starts so that every SerializeTag raised on the clone during the
   // save is passed on to TagOwner. Without it, tags would be saved without the owner's handlers
   // running. These handlers run on the worker thread.
   worker.SaveTarget.SerializeTag += worker.RelaySerializeTag;
   await Task.Run(worker.SaveToPath);
  }

  /// <summary>
  /// Serializes asynchronously the diagram.
  /// </summary>
  /// <param name="stream">The output stream.</param>
  /// <returns>Asynchronous Task object.</returns>
  public async Task SaveToXmlAsync(Stream stream)
  {
   var worker = new SerializeStreamWorker();
   worker.TagOwner = this;
   worker.Stream = stream;
   worker.SaveTarget = Clone();
   worker.SaveTarget.SerializeTag += worker.RelaySerializeTag;
   await Task.Run(worker.SaveToStream2);
  }

  /// <summary>
  /// Serializes asynchronously the diagram into an XML document.
  /// </summary>
  /// <param name="doc">The XML document to save the diagram to.</param>
  /// <returns>Asynchronous Task object.</returns>
  public async Task SaveToXmlAsync(XmlDocument doc)
  {
   var worker = new SerializeXmlWorker();
   worker.TagOwner = this;
   worker.Document = doc;
   worker.SaveTarget = Clone();
   worker.SaveTarget.SerializeTag += worker.RelaySerializeTag;
   await Task.Run(worker.SaveToDocument);
  }

  /// <summary>
  /// Loads asynchronously the diagram from an XML file having
  /// the specified name.
  /// </summary>
  /// <param name="file">The name of the file.</param>
  /// <returns>A task object that represents the asynchronous operation.</returns>
  public async Task LoadFromXmlAsync(string file)
  {
   var worker = new TextLoadWorker();
   worker.TagOwner = this;
   worker.Path = file;
   worker.LoadTarget = new Diagram();
   // Subscribed before loading starts so that DeserializeTag raised while reading reaches the live
   // diagram's handlers. These handlers run on the worker thread.
   worker.LoadTarget.DeserializeTag += worker.RelayDeserializeTag;
   await Task.Run(worker.LoadFromPath);
   // Deserialization fills a fresh diagram on the worker thread, and the result is copied into
   // this diagram only after the await. This way the live diagram is never touched by the
   // background work, and it stays unchanged if loading throws.
   worker.LoadTarget.CopyTo(this);
   // Runs after CopyTo so that it sees the loaded items.
   finishLayout();
  }

  /// <summary>
  /// Loads asynchronously the diagram from an XML stream.
  /// </summary>
  /// <param name="stream">The input stream to load the diagram from.</param>
  /// <returns>Asynchronous Task object.</returns>
  public async Task LoadFromXmlAsync(Stream stream)
  {
   var worker = new StreamReadWorker();
   worker.TagOwner = this;
   worker.Stream = stream;
   worker.LoadTarget = new Diagram();
   worker.LoadTarget.DeserializeTag += worker.RelayDeserializeTag;
   await Task.Run(worker.LoadFromStream2);
   worker.LoadTarget.CopyTo(this);
   finishLayout();
  }

  /// <summary>
  /// Loads asynchronously the diagram from an XML document.
  /// </summary>
  /// <param name="doc">The XML document to load the diagram from.</param>
  /// <returns>Asynchronous Task object.</returns>
  public async Task LoadFromXmlAsync(XmlDocument doc)
  {
   var worker = new XmlDocumentLoader();
   worker.TagOwner = this;
   worker.Document = doc;
   worker.LoadTarget = new Diagram();
   worker.LoadTarget.DeserializeTag += worker.RelayDeserializeTag;
   await Task.Run(worker.LoadFromDocument);
   worker.LoadTarget.CopyTo(this);
   finishLayout();
  }

  /// <summary>
  /// Serializes asynchronously the diagram to a JSON file 
  /// having the specified name.
  /// </summary>
  /// <param name="file">The name of the file.</param>
  /// <returns>A task object that represents the asynchronous operation.</returns>
  public async Task SaveToJsonAsync(string file)
  {
   var saver = new JsonPathSaver();
   saver.TagOwner = this;
   saver.Path = file;
   saver.SaveTarget = Clone();
   // Subscribed on the clone before the task starts so that JSON tag serialization is relayed to
   // this diagram's handlers.
   saver.SaveTarget.JsonSerializeTag += saver.RelayJsonSerializeTag;
   await Task.Run(saver.SaveToJsonPath);
  }

  /// <summary>
  /// Serializes asynchronously the diagram in JSON format to a stream.
  /// </summary>
  /// <param name="stream">The output stream.</param>
  /// <returns>Asynchronous Task object.</returns>
  public async Task SaveToJsonAsync(Stream stream)
  {
   var saver = new JsonStreamSaver();
   saver.TagOwner = this;
   saver.Stream = stream;
   saver.SaveTarget = Clone();
   saver.SaveTarget.JsonSerializeTag += saver.RelayJsonSerializeTag;
   await Task.Run(saver.SaveToJsonStream);
  }

  /// <summary>
  /// Serializes asynchronously the diagram to a JSON string.
  /// </summary>
  /// <returns>The JSON string of the diagram.</returns>
  public async Task<string> SaveToJsonAsync()
  {
   var worker = new JsonStringWorker();
   worker.TagOwner = this;
   worker.SaveTarget = Clone();
   worker.SaveTarget.JsonSerializeTag += worker.RelayJsonSerializeTag;
   // The JSON text is produced on the worker thread from a clone taken here, so it reflects the
   // diagram as it was at the time of the call.
   return await Task.Run<string>(worker.GetJsonText);
  }

  /// <summary>
  /// Loads asynchronously the diagram from a JSON stream.
  /// </summary>
  /// <param name="stream">The stream to read the diagram from.</param>
  /// <returns>A task object that represents the asynchronous operation.</returns>
  public async Task LoadFromJsonAsync(Stream stream)
  {
   var loader = new JsonStreamLoader();
   loader.TagOwner = this;
   loader.Stream = stream;
   loader.LoadTarget = new Diagram();
   // Subscribed before loading starts so that JSON tag deserialization is relayed to this
   // diagram's handlers.
   loader.LoadTarget.JsonDeserializeTag += loader.RelayJsonDeserializeTag;
   await Task.Run(loader.LoadFromJsonStream);
   loader.LoadTarget.CopyTo(this);
   finishLayout();
  }

  /// <summary>
  /// Loads asynchronously the diagram from a JSON string.
  /// </summary>
  /// <param name="json">The JSON text to load the diagram from.</param>
  /// <returns>A task object that represents the asynchronous operation.</returns>
  public async Task LoadFromJsonAsync(string json)
  {
   // Takes the JSON text directly through JsonText, not a file path.
   var loader = new FileLoadWorker();
   loader.TagOwner = this;
   loader.JsonText = json;
   loader.LoadTarget = new Diagram();
   loader.LoadTarget.JsonDeserializeTag += loader.RelayJsonDeserializeTag;
   await Task.Run(loader.LoadFromJsonText);
   loader.LoadTarget.CopyTo(this);
   finishLayout();
  }

  /// <summary>
  /// Yields start, start + step, … start + count * step (count + 1 points), then end unless the
  /// last yielded point already equals it. For example, start (0,0), step (10,0), count 3 gives
  /// (0,0), (10,0), (20,0), (30,0); end (30,0) adds nothing, while end (35,0) is appended. A
  /// negative count yields only end, and nothing at all if end is PointF.Empty, because last keeps
  /// its initial value.
  /// </summary>
  private static IEnumerable<PointF> getPoints(PointF start, Vector step, int count, PointF end)
  {
   PointF last = PointF.Empty;
   PointF p = start;
   for (int i = 0; i <= count; ++i)
   {
    yield return p;
    last = p;
    p += step;
   }
   // Compared with exact equality, so an end that differs from the last step point by rounding
   // alone is still yielded as an extra point.
   if (last != end)
    yield return end;
  }
 }
}

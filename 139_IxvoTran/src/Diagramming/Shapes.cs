using System.Windows;
using System.Diagnostics;
#if WPF
using System.Windows.Shapes;
using IxvoTran.Diagramming.Wpf;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a predefined set of diagram node shapes.
    /// </summary>
    /// <include file='Doc/Shapes.xml' path='//Class[@name="Shapes"]/*'/>
    public class Shapes
    {
        private Shapes() { }

        /// <summary>Gets the Actor shape.</summary>
        public static Shape Actor { get { return Shape.FromId("Actor"); } }
        /// <summary>Gets the Alternative shape.</summary>
        public static Shape Alternative { get { return Shape.FromId("Alternative"); } }
        /// <summary>Gets the Arrow1 shape.</summary>
        public static Shape Arrow1 { get { return Shape.FromId("Arrow1"); } }
        /// <summary>Gets the Arrow2 shape.</summary>
        public static Shape Arrow2 { get { return Shape.FromId("Arrow2"); } }
        /// <summary>Gets the Arrow3 shape.</summary>
        public static Shape Arrow3 { get { return Shape.FromId("Arrow3"); } }
        /// <summary>Gets the Arrow4 shape.</summary>
        public static Shape Arrow4 { get { return Shape.FromId("Arrow4"); } }
        /// <summary>Gets the Arrow5 shape.</summary>
        public static Shape Arrow5 { get { return Shape.FromId("Arrow5"); } }
        /// <summary>Gets the Arrow6 shape.</summary>
        public static Shape Arrow6 { get { return Shape.FromId("Arrow6"); } }
        /// <summary>Gets the Arrow7 shape.</summary>
        public static Shape Arrow7 { get { return Shape.FromId("Arrow7"); } }
        /// <summary>Gets the Arrow8 shape.</summary>
        public static Shape Arrow8 { get { return Shape.FromId("Arrow8"); } }
        /// <summary>Gets the Arrow9 shape.</summary>
        public static Shape Arrow9 { get { return Shape.FromId("Arrow9"); } }
        /// <summary>Gets the BeginLoop shape.</summary>
        public static Shape BeginLoop { get { return Shape.FromId("BeginLoop"); } }
        /// <summary>Gets the Cloud shape.</summary>
        public static Shape Cloud { get { return Shape.FromId("Cloud"); } }
        /// <summary>Gets the Collate shape.</summary>
        public static Shape Collate { get { return Shape.FromId("Collate"); } }
        /// <summary>Gets the ConeDown shape.</summary>
        public static Shape ConeDown { get { return Shape.FromId("ConeDown"); } }
        /// <summary>Gets the ConeUp shape.</summary>
        public static Shape ConeUp { get { return Shape.FromId("ConeUp"); } }
        /// <summary>Gets the ConnectedIssues shape.</summary>
        public static Shape ConnectedIssues { get { return Shape.FromId("ConnectedIssues"); } }
        /// <summary>Gets the CreateRequest shape.</summary>
        public static Shape CreateRequest { get { return Shape.FromId("CreateRequest"); } }
        /// <summary>Gets the Cross shape.</summary>
        public static Shape Cross { get { return Shape.FromId("Cross"); } }
        /// <summary>Gets the Cube shape.</summary>
        public static Shape Cube { get { return Shape.FromId("Cube"); } }
        /// <summary>Gets the Cylinder shape.</summary>
        public static Shape Cylinder { get { return Shape.FromId("Cylinder"); } }
        /// <summary>Gets the Database shape.</summary>
        public static Shape Database { get { return Shape.FromId("Database"); } }
        /// <summary>Gets the DataTransmition shape.</summary>
        public static Shape DataTransmition { get { return Shape.FromId("DataTransmition"); } }
        /// <summary>Gets the DDelay shape.</summary>
        public static Shape DDelay { get { return Shape.FromId("DDelay"); } }
        /// <summary>Gets the Decision shape.</summary>
        public static Shape Decision { get { return Shape.FromId("Decision"); } }
        /// <summary>Gets the Decision2 shape.</summary>
        public static Shape Decision2 { get { return Shape.FromId("Decision2"); } }
        /// <summary>Gets the Delay shape.</summary>
        public static Shape Delay { get { return Shape.FromId("Delay"); } }
        /// <summary>Gets the DInDelay shape.</summary>
        public static Shape DInDelay { get { return Shape.FromId("DInDelay"); } }
        /// <summary>Gets the DirectAccessStorage shape.</summary>
        public static Shape DirectAccessStorage { get { return Shape.FromId("DirectAccessStorage"); } }
        /// <summary>Gets the DiskStorage shape.</summary>
        public static Shape DiskStorage { get { return Shape.FromId("DiskStorage"); } }
        /// <summary>Gets the Display shape.</summary>
        public static Shape Display { get { return Shape.FromId("Display"); } }
        /// <summary>Gets the DividedEvent shape.</summary>
        public static Shape DividedEvent { get { return Shape.FromId("DividedEvent"); } }
        /// <summary>Gets the DividedProcess shape.</summary>
        public static Shape DividedProcess { get { return Shape.FromId("DividedProcess"); } }
        /// <summary>Gets the Document shape.</summary>
        public static Shape Document { get { return Shape.FromId("Document"); } }
        /// <summary>Gets the DOutDelay shape.</summary>
        public static Shape DOutDelay { get { return Shape.FromId("DOutDelay"); } }
        /// <summary>Gets the Ellipse shape.</summary>
        public static Shape Ellipse { get { return Shape.FromId("Ellipse"); } }
        /// <summary>Gets the EndLoop shape.</summary>
        public static Shape EndLoop { get { return Shape.FromId("EndLoop"); } }
        /// <summary>Gets the ExternalOrganization shape.</summary>
        public static Shape ExternalOrganization { get { return Shape.FromId("ExternalOrganization"); } }
        /// <summary>Gets the ExternalProcess shape.</summary>
        public static Shape ExternalProcess { get { return Shape.FromId("ExternalProcess"); } }
        /// <summary>Gets the File shape.</summary>
        public static Shape File { get { return Shape.FromId("File"); } }
        /// <summary>Gets the FramedRectangle shape.</summary>
        public static Shape FramedRectangle { get { return Shape.FromId("FramedRectangle"); } }
        /// <summary>Gets the Gate shape.</summary>
        public static Shape Gate { get { return Shape.FromId("Gate"); } }
        /// <summary>Gets the Heart shape.</summary>
        public static Shape Heart { get { return Shape.FromId("Heart"); } }
        /// <summary>Gets the Heptagon shape.</summary>
        public static Shape Heptagon { get { return Shape.FromId("Heptagon"); } }
        /// <summary>Gets the Hourglass shape.</summary>
        public static Shape Hourglass { get { return Shape.FromId("Hourglass"); } }
        /// <summary>Gets the Input shape.</summary>
        public static Shape Input { get { return Shape.FromId("Input"); } }
        /// <summary>Gets the InternalStorage shape.</summary>
        public static Shape InternalStorage { get { return Shape.FromId("InternalStorage"); } }
        /// <summary>Gets the Interrupt shape.</summary>
        public static Shape Interrupt { get { return Shape.FromId("Interrupt"); } }
        /// <summary>Gets the Interrupt2 shape.</summary>
        public static Shape Interrupt2 { get { return Shape.FromId("Interrupt2"); } }
        /// <summary>Gets the IsoProcess shape.</summary>
        public static Shape IsoProcess { get { return Shape.FromId("IsoProcess"); } }
        /// <summary>Gets the Junction shape.</summary>
        public static Shape Junction { get { return Shape.FromId("Junction"); } }
        /// <summary>Gets the Lightning shape.</summary>
        public static Shape Lightning { get { return Shape.FromId("Lightning"); } }
        /// <summary>Gets the LinedDocument shape.</summary>
        public static Shape LinedDocument { get { return Shape.FromId("LinedDocument"); } }
        /// <summary>Gets the ManualOperation shape.</summary>
        public static Shape ManualOperation { get { return Shape.FromId("ManualOperation"); } }
        /// <summary>Gets the Merge shape.</summary>
        public static Shape Merge { get { return Shape.FromId("Merge"); } }
        /// <summary>Gets the MessageFromUser shape.</summary>
        public static Shape MessageFromUser { get { return Shape.FromId("MessageFromUser"); } }
        /// <summary>Gets the MessageToUser shape.</summary>
        public static Shape MessageToUser { get { return Shape.FromId("MessageToUser"); } }
        /// <summary>Gets the Microform shape.</summary>
        public static Shape Microform { get { return Shape.FromId("Microform"); } }
        /// <summary>Gets the MicroformProcessing shape.</summary>
        public static Shape MicroformProcessing { get { return Shape.FromId("MicroformProcessing"); } }
        /// <summary>Gets the MicroformRecording shape.</summary>
        public static Shape MicroformRecording { get { return Shape.FromId("MicroformRecording"); } }
        /// <summary>Gets the MultiDocument shape.</summary>
        public static Shape MultiDocument { get { return Shape.FromId("MultiDocument"); } }
        /// <summary>Gets the MultiProc shape.</summary>
        public static Shape MultiProc { get { return Shape.FromId("MultiProc"); } }
        /// <summary>Gets the Octagon shape.</summary>
        public static Shape Octagon { get { return Shape.FromId("Octagon"); } }
        /// <summary>Gets the OfflineStorage shape.</summary>
        public static Shape OfflineStorage { get { return Shape.FromId("OfflineStorage"); } }
        /// <summary>Gets the OffpageConnection shape.</summary>
        public static Shape OffpageConnection { get { return Shape.FromId("OffpageConnection"); } }
        /// <summary>Gets the OffpageReference shape.</summary>
        public static Shape OffpageReference { get { return Shape.FromId("OffpageReference"); } }
        /// <summary>Gets the Or shape.</summary>
        public static Shape Or { get { return Shape.FromId("Or"); } }
        /// <summary>Gets the Pentagon shape.</summary>
        public static Shape Pentagon { get { return Shape.FromId("Pentagon"); } }
        /// <summary>Gets the PrimitiveFromCall shape.</summary>
        public static Shape PrimitiveFromCall { get { return Shape.FromId("PrimitiveFromCall"); } }
        /// <summary>Gets the PrimitiveToCall shape.</summary>
        public static Shape PrimitiveToCall { get { return Shape.FromId("PrimitiveToCall"); } }
        /// <summary>Gets the Procedure shape.</summary>
        public static Shape Procedure { get { return Shape.FromId("Procedure"); } }
        /// <summary>Gets the Process shape.</summary>
        public static Shape Process { get { return Shape.FromId("Process"); } }
        /// <summary>Gets the Prysm shape.</summary>
        public static Shape Prysm { get { return Shape.FromId("Prysm"); } }
        /// <summary>Gets the PunchedCard shape.</summary>
        public static Shape PunchedCard { get { return Shape.FromId("PunchedCard"); } }
        /// <summary>Gets the PyramidDown shape.</summary>
        public static Shape PyramidDown { get { return Shape.FromId("PyramidDown"); } }
        /// <summary>Gets the PyramidUp shape.</summary>
        public static Shape PyramidUp { get { return Shape.FromId("PyramidUp"); } }
        /// <summary>Gets the Rectangle shape.</summary>
        public static Shape Rectangle { get { return Shape.FromId("Rectangle"); } }
        /// <summary>Gets the RoundRect shape.</summary>
        public static Shape RoundRect { get { return Shape.FromId("RoundRect"); } }
        /// <summary>Gets the RSave shape.</summary>
        public static Shape RSave { get { return Shape.FromId("RSave"); } }
        /// <summary>Gets the Save shape.</summary>
        public static Shape Save { get { return Shape.FromId("Save"); } }
        /// <summary>Gets the Sort shape.</summary>
        public static Shape Sort { get { return Shape.FromId("Sort"); } }
        /// <summary>Gets the Sphere shape.</summary>
        public static Shape Sphere { get { return Shape.FromId("Sphere"); } }
        /// <summary>Gets the Star shape.</summary>
        public static Shape Star { get { return Shape.FromId("Star"); } }
        /// <summary>Gets the Start shape.</summary>
        public static Shape Start { get { return Shape.FromId("Start"); } }
        /// <summary>Gets the Tape shape.</summary>
        public static Shape Tape { get { return Shape.FromId("Tape"); } }
        /// <summary>Gets the Terminator shape.</summary>
        public static Shape Terminator { get { return Shape.FromId("Terminator"); } }
        /// <summary>Gets the TransmittalTape shape.</summary>
        public static Shape TransmittalTape { get { return Shape.FromId("TransmittalTape"); } }
        /// <summary>Gets the BpmnStartMessage shape.</summary>
        public static Shape BpmnStartMessage { get { return Shape.FromId("BpmnStartMessage"); } }
        /// <summary>Gets the BpmnIntermediateMessage shape.</summary>
        public static Shape BpmnIntermediateMessage { get { return Shape.FromId("BpmnIntermediateMessage"); } }
        /// <summary>Gets the BpmnEndMessage shape.</summary>
        public static Shape BpmnEndMessage { get { return Shape.FromId("BpmnEndMessage"); } }
        /// <summary>Gets the BpmnStartTimer shape.</summary>
        public static Shape BpmnStartTimer { get { return Shape.FromId("BpmnStartTimer"); } }
        /// <summary>Gets the BpmnIntermediateTimer shape.</summary>
        public static Shape BpmnIntermediateTimer { get { return Shape.FromId("BpmnIntermediateTimer"); } }
        /// <summary>Gets the BpmnIntermediateError shape.</summary>
        public static Shape BpmnIntermediateError { get { return Shape.FromId("BpmnIntermediateError"); } }
        /// <summary>Gets the BpmnEndError shape.</summary>
        public static Shape BpmnEndError { get { return Shape.FromId("BpmnEndError"); } }
        /// <summary>Gets the BpmnIntermediateCancel shape.</summary>
        public static Shape BpmnIntermediateCancel { get { return Shape.FromId("BpmnIntermediateCancel"); } }
        /// <summary>Gets the BpmnEndCancel shape.</summary>
        public static Shape BpmnEndCancel { get { return Shape.FromId("BpmnEndCancel"); } }
        /// <summary>Gets the BpmnIntermediateCompensation shape.</summary>
        public static Shape BpmnIntermediateCompensation { get { return Shape.FromId("BpmnIntermediateCompensation"); } }
        /// <summary>Gets the BpmnEndCompensation shape.</summary>
        public static Shape BpmnEndCompensation { get { return Shape.FromId("BpmnEndCompensation"); } }
        /// <summary>Gets the BpmnStartRule shape.</summary>
        public static Shape BpmnStartRule { get { return Shape.FromId("BpmnStartRule"); } }
        /// <summary>Gets the BpmnIntermediateRule shape.</summary>
        public static Shape BpmnIntermediateRule { get { return Shape.FromId("BpmnIntermediateRule"); } }
        /// <summary>Gets the BpmnStartLink shape.</summary>
        public static Shape BpmnStartLink { get { return Shape.FromId("BpmnStartLink"); } }
        /// <summary>Gets the BpmnIntermediateLink shape.</summary>
        public static Shape BpmnIntermediateLink { get { return Shape.FromId("BpmnIntermediateLink"); } }
        /// <summary>Gets the BpmnEndLink shape.</summary>
        public static Shape BpmnEndLink { get { return Shape.FromId("BpmnEndLink"); } }
        /// <summary>Gets the BpmnEndTerminate shape.</summary>
        public static Shape BpmnEndTerminate { get { return Shape.FromId("BpmnEndTerminate"); } }
        /// <summary>Gets the BpmnStartMultiple shape.</summary>
        public static Shape BpmnStartMultiple { get { return Shape.FromId("BpmnStartMultiple"); } }
        /// <summary>Gets the BpmnIntermediateMultiple shape.</summary>
        public static Shape BpmnIntermediateMultiple { get { return Shape.FromId("BpmnIntermediateMultiple"); } }
        /// <summary>Gets the BpmnEndMultiple shape.</summary>
        public static Shape BpmnEndMultiple { get { return Shape.FromId("BpmnEndMultiple"); } }
        /// <summary>Gets the BpmnInclusive shape.</summary>
        public static Shape BpmnInclusive { get { return Shape.FromId("BpmnInclusive"); } }
        /// <summary>Gets the BpmnParallelFork shape.</summary>
        public static Shape BpmnParallelFork { get { return Shape.FromId("BpmnParallelFork"); } }
        /// <summary>Gets the BpmnComplex shape.</summary>
        public static Shape BpmnComplex { get { return Shape.FromId("BpmnComplex"); } }
        /// <summary>Gets the BpmnEventBasedXor shape.</summary>
        public static Shape BpmnEventBasedXor { get { return Shape.FromId("BpmnEventBasedXor"); } }
        /// <summary>Gets the BpmnDataBasedXor shape.</summary>
        public static Shape BpmnDataBasedXor { get { return Shape.FromId("BpmnDataBasedXor"); } }
    }
}

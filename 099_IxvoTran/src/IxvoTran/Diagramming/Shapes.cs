
namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Catalog of predefined node outlines. Each property resolves its identifier and calls
    /// Shape.FromId on every access, since nothing is cached here. A caller that needs the same
    /// shape many times can keep the returned object instead of reading the property again. To add
    /// an outline, follow the same pattern with the identifier it is registered under.
    /// </summary>
    public class Shapes
    {
        /// <summary>
        /// Private so the type is never instantiated; it is used only through its static
        /// properties.
        /// </summary>
        Shapes() { }

        /// <summary>
        /// Gets the shape object that represents the 'Actor' shape.
        /// </summary>
        public static Shape Actor { get { return Shape.FromId(StringDecoder.Lookup(58521)); } }

        /// <summary>
        /// Gets the shape object that represents the 'Alternative' shape.
        /// </summary>
        public static Shape Alternative { get { return Shape.FromId(StringDecoder.Lookup(58484)); } }

        /// <summary>
        /// Gets the shape object that represents the 'Arrow1' shape.
        /// </summary>
        public static Shape Arrow1 { get { return Shape.FromId(StringDecoder.Lookup(58464)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow2' shape.
		/// </summary>
		public static Shape Arrow2 { get { return Shape.FromId(StringDecoder.Lookup(58459)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow3' shape.
		/// </summary>
		public static Shape Arrow3 { get { return Shape.FromId(StringDecoder.Lookup(58450)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow4' shape.
		/// </summary>
		public static Shape Arrow4 { get { return Shape.FromId(StringDecoder.Lookup(58445)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow5' shape.
		/// </summary>
		public static Shape Arrow5 { get { return Shape.FromId(StringDecoder.Lookup(58422)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow6' shape.
		/// </summary>
		public static Shape Arrow6 { get { return Shape.FromId(StringDecoder.Lookup(58409)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow7' shape.
		/// </summary>
		public static Shape Arrow7 { get { return Shape.FromId(StringDecoder.Lookup(58731)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow8' shape.
		/// </summary>
		public static Shape Arrow8 { get { return Shape.FromId(StringDecoder.Lookup(58717)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Arrow9' shape.
		/// </summary>
		public static Shape Arrow9 { get { return Shape.FromId(StringDecoder.Lookup(58690)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BeginLoop' shape.
		/// </summary>
		public static Shape BeginLoop { get { return Shape.FromId(StringDecoder.Lookup(58693)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Cloud' shape.
		/// </summary>
		public static Shape Cloud { get { return Shape.FromId(StringDecoder.Lookup(58675)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Collate' shape.
		/// </summary>
		public static Shape Collate { get { return Shape.FromId(StringDecoder.Lookup(58677)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ConeDown' shape.
		/// </summary>
		public static Shape ConeDown { get { return Shape.FromId(StringDecoder.Lookup(58669)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ConeUp' shape.
		/// </summary>
		public static Shape ConeUp { get { return Shape.FromId(StringDecoder.Lookup(58650)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ConnectedIssues' shape.
		/// </summary>
		public static Shape ConnectedIssues { get { return Shape.FromId(StringDecoder.Lookup(58637)); } }

		/// <summary>
		/// Gets the shape object that represents the 'CreateRequest' shape.
		/// </summary>
		public static Shape CreateRequest { get { return Shape.FromId(StringDecoder.Lookup(59477)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Cross' shape.
		/// </summary>
		public static Shape Cross { get { return Shape.FromId(StringDecoder.Lookup(59440)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Cube' shape.
		/// </summary>
		public static Shape Cube { get { return Shape.FromId(StringDecoder.Lookup(59436)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Cylinder' shape.
		/// </summary>
		public static Shape Cylinder { get { return Shape.FromId(StringDecoder.Lookup(59406)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Database' shape.
		/// </summary>
		public static Shape Database { get { return Shape.FromId(StringDecoder.Lookup(59902)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DataTransmition' shape.
		/// </summary>
		public static Shape DataTransmition { get { return Shape.FromId(StringDecoder.Lookup(59895)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DDelay' shape.
		/// </summary>
		public static Shape DDelay { get { return Shape.FromId(StringDecoder.Lookup(59879)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Decision' shape.
		/// </summary>
		public static Shape Decision { get { return Shape.FromId(StringDecoder.Lookup(59861)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Decision2' shape.
		/// </summary>
		public static Shape Decision2 { get { return Shape.FromId(StringDecoder.Lookup(59734)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Delay' shape.
		/// </summary>
		public static Shape Delay { get { return Shape.FromId(StringDecoder.Lookup(59692)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DInDelay' shape.
		/// </summary>
		public static Shape DInDelay { get { return Shape.FromId(StringDecoder.Lookup(60537)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DirectAccessStorage' shape.
		/// </summary>
		public static Shape DirectAccessStorage { get { return Shape.FromId(StringDecoder.Lookup(60534)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DiskStorage' shape.
		/// </summary>
		public static Shape DiskStorage { get { return Shape.FromId(StringDecoder.Lookup(60506)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Display' shape.
		/// </summary>
		public static Shape Display { get { return Shape.FromId(StringDecoder.Lookup(60502)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DividedEvent' shape.
		/// </summary>
		public static Shape DividedEvent { get { return Shape.FromId(StringDecoder.Lookup(60494)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DividedProcess' shape.
		/// </summary>
		public static Shape DividedProcess { get { return Shape.FromId(StringDecoder.Lookup(60475)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Document' shape.
		/// </summary>
		public static Shape Document { get { return Shape.FromId(StringDecoder.Lookup(60458)); } }

		/// <summary>
		/// Gets the shape object that represents the 'DOutDelay' shape.
		/// </summary>
		public static Shape DOutDelay { get { return Shape.FromId(StringDecoder.Lookup(60451)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Ellipse' shape.
		/// </summary>
		public static Shape Ellipse { get { return Shape.FromId(StringDecoder.Lookup(60441)); } }

		/// <summary>
		/// Gets the shape object that represents the 'EndLoop' shape.
		/// </summary>
		public static Shape EndLoop { get { return Shape.FromId(StringDecoder.Lookup(60431)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ExternalOrganization' shape.
		/// </summary>
		public static Shape ExternalOrganization { get { return Shape.FromId(StringDecoder.Lookup(60927)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ExternalProcess' shape.
		/// </summary>
		public static Shape ExternalProcess { get { return Shape.FromId(StringDecoder.Lookup(60896)); } }

		/// <summary>
		/// Gets the shape object that represents the 'File' shape.
		/// </summary>
		public static Shape File { get { return Shape.FromId(StringDecoder.Lookup(60884)); } }

		/// <summary>
		/// Gets the shape object that represents the 'FramedRectangle' shape.
		/// </summary>
		public static Shape FramedRectangle { get { return Shape.FromId(StringDecoder.Lookup(60873)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Gate' shape.
		/// </summary>
		public static Shape Gate { get { return Shape.FromId(StringDecoder.Lookup(60857)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Heart' shape.
		/// </summary>
		public static Shape Heart { get { return Shape.FromId(StringDecoder.Lookup(60850)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Heptagon' shape.
		/// </summary>
		public static Shape Heptagon { get { return Shape.FromId(StringDecoder.Lookup(60852)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Hourglass' shape.
		/// </summary>
		public static Shape Hourglass { get { return Shape.FromId(StringDecoder.Lookup(60845)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Input' shape.
		/// </summary>
		public static Shape Input { get { return Shape.FromId(StringDecoder.Lookup(60827)); } }

		/// <summary>
		/// Gets the shape object that represents the 'InternalStorage' shape.
		/// </summary>
		public static Shape InternalStorage { get { return Shape.FromId(StringDecoder.Lookup(60829)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Interrupt' shape.
		/// </summary>
		public static Shape Interrupt { get { return Shape.FromId(StringDecoder.Lookup(60813)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Interrupt2' shape.
		/// </summary>
		public static Shape Interrupt2 { get { return Shape.FromId(StringDecoder.Lookup(60795)); } }

		/// <summary>
		/// Gets the shape object that represents the 'IsoProcess' shape.
		/// </summary>
		public static Shape IsoProcess { get { return Shape.FromId(StringDecoder.Lookup(60790)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Junction' shape.
		/// </summary>
		public static Shape Junction { get { return Shape.FromId(StringDecoder.Lookup(60781)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Lightning' shape.
		/// </summary>
		public static Shape Lightning { get { return Shape.FromId(StringDecoder.Lookup(60762)); } }

		/// <summary>
		/// Gets the shape object that represents the 'LinedDocument' shape.
		/// </summary>
		public static Shape LinedDocument { get { return Shape.FromId(StringDecoder.Lookup(60752)); } }

		/// <summary>
		/// Gets the shape object that represents the 'ManualOperation' shape.
		/// </summary>
		public static Shape ManualOperation { get { return Shape.FromId(StringDecoder.Lookup(60738)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Merge' shape.
		/// </summary>
		public static Shape Merge { get { return Shape.FromId(StringDecoder.Lookup(60715)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MessageFromUser' shape.
		/// </summary>
		public static Shape MessageFromUser { get { return Shape.FromId(StringDecoder.Lookup(60708)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MessageToUser' shape.
		/// </summary>
		public static Shape MessageToUser { get { return Shape.FromId(StringDecoder.Lookup(60692)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Microform' shape.
		/// </summary>
		public static Shape Microform { get { return Shape.FromId(StringDecoder.Lookup(60678)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MicroformProcessing' shape.
		/// </summary>
		public static Shape MicroformProcessing { get { return Shape.FromId(StringDecoder.Lookup(62204)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MicroformRecording' shape.
		/// </summary>
		public static Shape MicroformRecording { get { return Shape.FromId(StringDecoder.Lookup(62164)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MultiDocument' shape.
		/// </summary>
		public static Shape MultiDocument { get { return Shape.FromId(StringDecoder.Lookup(62109)); } }

		/// <summary>
		/// Gets the shape object that represents the 'MultiProc' shape.
		/// </summary>
		public static Shape MultiProc { get { return Shape.FromId(StringDecoder.Lookup(62095)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Octagon' shape.
		/// </summary>
		public static Shape Octagon { get { return Shape.FromId(StringDecoder.Lookup(62085)); } }

		/// <summary>
		/// Gets the shape object that represents the 'OfflineStorage' shape.
		/// </summary>
		public static Shape OfflineStorage { get { return Shape.FromId(StringDecoder.Lookup(62077)); } }

		/// <summary>
		/// Gets the shape object that represents the 'OffpageConnection' shape.
		/// </summary>
		public static Shape OffpageConnection { get { return Shape.FromId(StringDecoder.Lookup(62060)); } }

		/// <summary>
		/// Gets the shape object that represents the 'OffpageReference' shape.
		/// </summary>
		public static Shape OffpageReference { get { return Shape.FromId(StringDecoder.Lookup(62034)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Or' shape.
		/// </summary>
		public static Shape Or { get { return Shape.FromId(StringDecoder.Lookup(62019)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Pentagon' shape.
		/// </summary>
		public static Shape Pentagon { get { return Shape.FromId(StringDecoder.Lookup(62022)); } }

		/// <summary>
		/// Gets the shape object that represents the 'PrimitiveFromCall' shape.
		/// </summary>
		public static Shape PrimitiveFromCall { get { return Shape.FromId(StringDecoder.Lookup(62015)); } }

		/// <summary>
		/// Gets the shape object that represents the 'PrimitiveToCall' shape.
		/// </summary>
		public static Shape PrimitiveToCall { get { return Shape.FromId(StringDecoder.Lookup(61997)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Procedure' shape.
		/// </summary>
		public static Shape Procedure { get { return Shape.FromId(StringDecoder.Lookup(61981)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Process' shape.
		/// </summary>
		public static Shape Process { get { return Shape.FromId(StringDecoder.Lookup(61963)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Prysm' shape.
		/// </summary>
		public static Shape Prysm { get { return Shape.FromId(StringDecoder.Lookup(61955)); } }

		/// <summary>
		/// Gets the shape object that represents the 'PunchedCard' shape.
		/// </summary>
		public static Shape PunchedCard { get { return Shape.FromId(StringDecoder.Lookup(61957)); } }

		/// <summary>
		/// Gets the shape object that represents the 'PyramidDown' shape.
		/// </summary>
		public static Shape PyramidDown { get { return Shape.FromId(StringDecoder.Lookup(62449)); } }

		/// <summary>
		/// Gets the shape object that represents the 'PyramidUp' shape.
		/// </summary>
		public static Shape PyramidUp { get { return Shape.FromId(StringDecoder.Lookup(62424)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Rectangle' shape.
		/// </summary>
		public static Shape Rectangle { get { return Shape.FromId(StringDecoder.Lookup(62422)); } }

		/// <summary>
		/// Gets the shape object that represents the 'RoundRect' shape.
		/// </summary>
		public static Shape RoundRect { get { return Shape.FromId(StringDecoder.Lookup(62259)); } }

		/// <summary>
		/// Gets the shape object that represents the 'RSave' shape.
		/// </summary>
		public static Shape RSave { get { return Shape.FromId(StringDecoder.Lookup(62246)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Save' shape.
		/// </summary>
		public static Shape Save { get { return Shape.FromId(StringDecoder.Lookup(62232)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Sort' shape.
		/// </summary>
		public static Shape Sort { get { return Shape.FromId(StringDecoder.Lookup(62237)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Sphere' shape.
		/// </summary>
		public static Shape Sphere { get { return Shape.FromId(StringDecoder.Lookup(62230)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star' shape.
		/// </summary>
		public static Shape Star { get { return Shape.FromId(StringDecoder.Lookup(62217)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Start' shape.
		/// </summary>
		public static Shape Start { get { return Shape.FromId(StringDecoder.Lookup(62210)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Tape' shape.
		/// </summary>
		public static Shape Tape { get { return Shape.FromId(StringDecoder.Lookup(62212)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Terminator' shape.
		/// </summary>
		public static Shape Terminator { get { return Shape.FromId(StringDecoder.Lookup(61689)); } }

		/// <summary>
		/// Gets the shape object that represents the 'TransmittalTape' shape.
		/// </summary>
		public static Shape TransmittalTape { get { return Shape.FromId(StringDecoder.Lookup(61684)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnStartMessage' shape.
		/// </summary>
		public static Shape BpmnStartMessage { get { return Shape.FromId(StringDecoder.Lookup(61668)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateMessage' shape.
		/// </summary>
		public static Shape BpmnIntermediateMessage { get { return Shape.FromId(StringDecoder.Lookup(61653)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndMessage' shape.
		/// </summary>
		public static Shape BpmnEndMessage { get { return Shape.FromId(StringDecoder.Lookup(61629)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnStartTimer' shape.
		/// </summary>
		public static Shape BpmnStartTimer { get { return Shape.FromId(StringDecoder.Lookup(61612)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateTimer' shape.
		/// </summary>
		public static Shape BpmnIntermediateTimer { get { return Shape.FromId(StringDecoder.Lookup(61599)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateError' shape.
		/// </summary>
		public static Shape BpmnIntermediateError { get { return Shape.FromId(StringDecoder.Lookup(61569)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndError' shape.
		/// </summary>
		public static Shape BpmnEndError { get { return Shape.FromId(StringDecoder.Lookup(61541)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateCancel' shape.
		/// </summary>
		public static Shape BpmnIntermediateCancel { get { return Shape.FromId(StringDecoder.Lookup(61512)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndCancel' shape.
		/// </summary>
		public static Shape BpmnEndCancel { get { return Shape.FromId(StringDecoder.Lookup(61480)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateCompensation' shape.
		/// </summary>
		public static Shape BpmnIntermediateCompensation { get { return Shape.FromId(StringDecoder.Lookup(61456)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndCompensation' shape.
		/// </summary>
		public static Shape BpmnEndCompensation { get { return Shape.FromId(StringDecoder.Lookup(61949)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnStartRule' shape.
		/// </summary>
		public static Shape BpmnStartRule { get { return Shape.FromId(StringDecoder.Lookup(61921)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateRule' shape.
		/// </summary>
		public static Shape BpmnIntermediateRule { get { return Shape.FromId(StringDecoder.Lookup(61907)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnStartLink' shape.
		/// </summary>
		public static Shape BpmnStartLink { get { return Shape.FromId(StringDecoder.Lookup(61892)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateLink' shape.
		/// </summary>
		public static Shape BpmnIntermediateLink { get { return Shape.FromId(StringDecoder.Lookup(61878)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndLink' shape.
		/// </summary>
		public static Shape BpmnEndLink { get { return Shape.FromId(StringDecoder.Lookup(61851)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndTerminate' shape.
		/// </summary>
		public static Shape BpmnEndTerminate { get { return Shape.FromId(StringDecoder.Lookup(61847)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnStartMultiple' shape.
		/// </summary>
		public static Shape BpmnStartMultiple { get { return Shape.FromId(StringDecoder.Lookup(61828)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnIntermediateMultiple' shape.
		/// </summary>
		public static Shape BpmnIntermediateMultiple { get { return Shape.FromId(StringDecoder.Lookup(61802)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEndMultiple' shape.
		/// </summary>
		public static Shape BpmnEndMultiple { get { return Shape.FromId(StringDecoder.Lookup(61779)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnInclusive' shape.
		/// </summary>
		public static Shape BpmnInclusive { get { return Shape.FromId(StringDecoder.Lookup(61763)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnParallelFork' shape.
		/// </summary>
		public static Shape BpmnParallelFork { get { return Shape.FromId(StringDecoder.Lookup(61757)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnComplex' shape.
		/// </summary>
		public static Shape BpmnComplex { get { return Shape.FromId(StringDecoder.Lookup(61730)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnEventBasedXor' shape.
		/// </summary>
		public static Shape BpmnEventBasedXor { get { return Shape.FromId(StringDecoder.Lookup(61726)); } }

		/// <summary>
		/// Gets the shape object that represents the 'BpmnDataBasedXor' shape.
		/// </summary>
		public static Shape BpmnDataBasedXor { get { return Shape.FromId(StringDecoder.Lookup(61708)); } }

		/// <summary>
		/// Gets the shape object that represents the 'RightTriangle' shape.
		/// </summary>
		public static Shape RightTriangle { get { return Shape.FromId(StringDecoder.Lookup(63229)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Decagon' shape.
		/// </summary>
		public static Shape Decagon { get { return Shape.FromId(StringDecoder.Lookup(63215)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Trapezoid' shape.
		/// </summary>
		public static Shape Trapezoid { get { return Shape.FromId(StringDecoder.Lookup(63207)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star4Pointed' shape.
		/// </summary>
		public static Shape Star4Pointed { get { return Shape.FromId(StringDecoder.Lookup(63197)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star5Pointed' shape.
		/// </summary>
		public static Shape Star5Pointed { get { return Shape.FromId(StringDecoder.Lookup(63168)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star6Pointed' shape.
		/// </summary>
		public static Shape Star6Pointed { get { return Shape.FromId(StringDecoder.Lookup(63138)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star7Pointed' shape.
		/// </summary>
		public static Shape Star7Pointed { get { return Shape.FromId(StringDecoder.Lookup(65109)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star16Pointed' shape.
		/// </summary>
		public static Shape Star16Pointed { get { return Shape.FromId(StringDecoder.Lookup(65094)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star24Pointed' shape.
		/// </summary>
		public static Shape Star24Pointed { get { return Shape.FromId(StringDecoder.Lookup(65072)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Star32Pointed' shape.
		/// </summary>
		public static Shape Star32Pointed { get { return Shape.FromId(StringDecoder.Lookup(65060)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Donut' shape.
		/// </summary>
		public static Shape Donut { get { return Shape.FromId(StringDecoder.Lookup(65035)); } }

		/// <summary>
		/// Gets the shape object that represents the 'Plaque' shape.
		/// </summary>
		public static Shape Plaque { get { return Shape.FromId(StringDecoder.Lookup(65037)); } }
	}
}

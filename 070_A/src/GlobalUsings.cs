// The built copies name the evaluator and its two collection views GeometryContext, GeometryList
// and ControlSet; the same interfaces stand in A/ as IEvaluator (Context, Evaluate), IEvaluatorList
// (Evaluator) and IEvaluatorDictionary (Evaluator, IdMap). These aliases join the two namings.
global using GeometryContext = A.IEvaluator;
global using GeometryList = A.IEvaluatorList;
global using ControlSet = A.IEvaluatorDictionary;

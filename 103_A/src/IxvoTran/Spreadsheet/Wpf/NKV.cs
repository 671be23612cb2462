/*
 * Stores data for one function parameter: a name set only by the constructor, plus a summary and
 * optional and sequence-start flags that callers may change.
 */
namespace IxvoTran.Spreadsheet.Wpf{internal class FunctionParameterInfo
{
private string name;
private string summary;
private bool isOptional;
private bool isSequenceStart;

public FunctionParameterInfo(string name) { Name=name; }
public string Name
{
get{return name;}
// A private setter keeps the name fixed after construction.
private set { name = value; }
}

public string Summary
{
get{return summary;}
set { summary = value; }
}

public bool IsOptional
{
get{return isOptional;}
set { isOptional = value; }
}

public bool IsSequenceStart
{
get{return isSequenceStart;}
set { isSequenceStart = value; }
}
}}

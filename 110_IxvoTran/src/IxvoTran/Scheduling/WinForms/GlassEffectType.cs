namespace IxvoTran.Scheduling.WinForms
{
}

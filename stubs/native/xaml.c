/* Stand-in for WinUI's Microsoft.ui.xaml.dll: the process check that Program.Main runs first.
   This host has no further requirements, so the check passes. */
void XamlCheckProcessRequirements(void)
{
}

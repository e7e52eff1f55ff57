// Stand-in for the outside assembly Syncfusion.Core.XForms: lets the buttons stand-in share the brush
// parenting helper without making it public.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syncfusion.Buttons.XForms")]

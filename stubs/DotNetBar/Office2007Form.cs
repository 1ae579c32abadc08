// Stand-in for the form library's Office2007Form: a plain Form (the real one only restyles it).
namespace DevComponents.DotNetBar
{
    public class Office2007Form : System.Windows.Forms.Form
    {
    }
}

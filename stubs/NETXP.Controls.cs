/*
 * 
 * Stand-in for the NETXP.Controls library, an outside control library that no registry serves.
 * Only the two controls the program uses, with the look and behaviour of the plain controls.
 * 
 */
namespace NETXP.Controls
{
	/// <summary>
	/// Stand-in for the XP styled button: a plain button.
	/// </summary>
	public class XPButton : System.Windows.Forms.Button
	{
	}

	/// <summary>
	/// Stand-in for the XP styled group box: a plain group box.
	/// </summary>
	public class XPGroupBox : System.Windows.Forms.GroupBox
	{
	}
}

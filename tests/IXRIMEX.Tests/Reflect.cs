using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// What the tests share to drive the program's windows: its private fields and handlers by name,
/// and a pump of the UI while waiting.
/// </summary>
static class Reflect
{
	const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static object Field(object o, string name, Type declaring = null)
	{
		return (declaring ?? o.GetType()).GetField(name, any).GetValue(o);
	}

	public static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, any).Invoke(o, args);
	}

	/// <summary>Runs a button's or menu item's handler as its click does.</summary>
	public static void Click(object o, string handler)
	{
		Call(o, handler, o, EventArgs.Empty);
	}

	/// <summary>Pumps the UI (the forms' timers) until done or seconds have passed.</summary>
	public static void Until(Func<bool> done, int seconds)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(20))
			Application.DoEvents();
	}
}

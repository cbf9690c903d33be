using System.Collections;
//Implement this interface to GUI that reads backend or config for updating GUI
public interface LazyUI
{
	/// <summary>
	/// Returns an IEnumerator so it can run as a Unity coroutine across frames.
	/// </summary>
	IEnumerator LazyUpdate();
}

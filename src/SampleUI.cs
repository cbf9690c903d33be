/*
 * Shows a full-screen list of device, hardware and locale details with Unity's immediate-mode GUI.
 * Start reads every value once into fields, mostly from SystemInfo and partly from the Fentaza
 * framework's DeviceInfo and DetectLocale. OnGUI only formats those cached fields into labels, so
 * the text shows the state at startup and does not refresh.
 */
using UnityEngine;

public class SampleUI : MonoBehaviour
{
	private string deviceName;
	private string deviceModel;
	private string uniqueId;
	private DeviceType deviceType;
	private string osInfo;
	private string processorType;
	private string gpuName;
	private int processorCount;
	private int memorySize;
	private int gpuId;
	private int gpuMemSize;
	private string country;
	private string language;
	/// <summary>
	/// Set once in Start, so the label sizes use the screen size at that
	/// moment and do not follow later resizes or rotation.
	/// </summary>
	private GUILayoutOption[] layoutOptions;

	void Start ()
	{
		// Each label spans the full screen width and is 7% of the screen height tall: on a screen
		// 1920 pixels high that is 1920 × 0.07 = 134.4 pixels.
		layoutOptions = new GUILayoutOption[] {GUILayout.Width(Screen.width), GUILayout.Height(Screen.height * .07f)};
		deviceName = SystemInfo.deviceName;
		deviceModel = SystemInfo.deviceModel;
		deviceType = SystemInfo.deviceType;
		uniqueId = Fentaza.Framework.DeviceInfo.GetUniqueID();
		osInfo = SystemInfo.operatingSystem;
		processorType = SystemInfo.processorType;
		processorCount = SystemInfo.processorCount;
		memorySize = SystemInfo.systemMemorySize;
		gpuId = SystemInfo.graphicsDeviceID;
		gpuName = SystemInfo.graphicsDeviceName;
		gpuMemSize = SystemInfo.graphicsMemorySize;
		country = Fentaza.Framework.DetectLocale.DetectCountry();
		language = Fentaza.Framework.DetectLocale.DetectLanguage();
	}

	/// <summary>
	/// Unity may call OnGUI several times per frame, once per GUI event, so every label is rebuilt
	/// on each call in the same order and stacked top to bottom.
	/// </summary>
	void OnGUI ()
	{
		GUILayout.Label("Device Name: " + deviceName, layoutOptions);
		GUILayout.Label("Device Model: " + deviceModel, layoutOptions);
		GUILayout.Label("Device Type: " + deviceType, layoutOptions);
		GUILayout.Label("Unique Id: " + uniqueId, layoutOptions);
		GUILayout.Label("OS: " + osInfo, layoutOptions);
		GUILayout.Label("Processor: " + processorType, layoutOptions);
		GUILayout.Label("Processor Count: " + processorCount, layoutOptions);
		GUILayout.Label("Memory Size: " + memorySize, layoutOptions);
		GUILayout.Label("GPU Id: " + gpuId, layoutOptions);
		GUILayout.Label("GPU: " + gpuName, layoutOptions);
		GUILayout.Label("GPU Memory Size: " + gpuMemSize, layoutOptions);
		GUILayout.Label("Country: " + country, layoutOptions);
		GUILayout.Label("Language: " + language, layoutOptions);
	}
}

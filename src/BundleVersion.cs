/*
 * Static build identifiers: bundle identifier, version string and per-platform build numbers.
 */
using UnityEngine;

public class BundleVersion {

    public static readonly string bundleIdentifier = "com.fentaza.bravewarrior";
    public static readonly string version = "1.0.3";
	public static readonly int androidVersionCode = 45;
    public static readonly int iOSBuild = 3;
}

/*
 * Holds a version descriptor (major, minor, build, platform, compression) and a map from bundle
 * URL to bundle version. SanityCheck compares the descriptor with expected values, AddBundle fills
 * the map and creates it on first use, and HasData reports whether the map has any entries.
 */
using System.Collections.Generic;

public class BundlesData
{
    public BundlesData(string major, string minor, string build, string platform, string compression)
    {
        this.major = major;
        this.minor = minor;
        this.build = build;
        this.platform = platform;
        this.compression = compression;
    }
    
    public string major {get;protected set;}
    public string minor {get;protected set;}
    public string build {get;protected set;}
    public string platform {get;protected set;}
    public string compression {get;protected set;}

    public bool SanityCheck(string version, string build, string platform, string compression)
    {
        // The version is matched as "major.minor": major "2" and minor "5" match only "2.5".
        // Build, platform and compression must match exactly.
        return major + "." + minor == version && this.build == build && this.platform == platform && this.compression == compression;
    }

    private Dictionary<string, int> bundles;
    
    public void SetBundlesUrl(Dictionary<string, int> bundles)
    {
        // The caller's dictionary is stored by reference, so later AddBundle calls write into that
        // same dictionary.
        this.bundles = bundles;
    }
    
    public Dictionary<string, int> GetBundlesUrl()
    {
        return bundles;
    }
    
    public void AddBundle(string url, int version)
    {
        if(bundles == null)
            bundles = new Dictionary<string, int>();
        
        // Using the indexer means a duplicate url overwrites its version instead of throwing.
        bundles[url] = version;
    }
    
    public bool HasData()
    {
        return bundles != null && bundles.Count > 0;
    }
}

/*
 * An asset bundle's name together with the names of the bundles it depends on.
 */
using System.Collections.Generic;

public struct BundleData 
{
    public string name;
    public List<string> dependencies;
}

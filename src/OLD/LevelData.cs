/*
 * A level as a set of exercises plus the asset bundles it uses, each bundle with its dependency
 * names.
 */
namespace OLD
{
    public struct LevelData
    {
        public ExerciseData[] exercises;
        public BundleData[] bundleData;
    }
}

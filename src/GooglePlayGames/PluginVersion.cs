namespace GooglePlayGames
{
    /// <summary>
    /// Plugin version for notifying users when an update is available..
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// Version number as an int. This must be hardcoded and cannot reference
        /// variables in this file for the python script to do the necessary replacements.
        /// </summary>
        public const int VersionInt = 2306;

        /// <summary>
        /// Version number as a string.
        /// </summary>
        public const string VersionString = "0.9.02";

        /// <summary>
        /// Must support the minimum GMS Core version. This refers to the version code is AndroidManifest.xml
        /// which is the following format for ints: XXYYZZPP where XX is the major version, YYZZ are the minor version
        /// and PP is the build number.
        /// For example to require GMS V.5.1.85 (5185025) use the following (the build number can be
        /// greater or equal):
        /// 
        /// MinGmsCode = 5185000
        /// </summary>
        public const long MinGmsCoreVersionCode = 4452000;
    }
}

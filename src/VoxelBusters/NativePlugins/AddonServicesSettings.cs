/*
 * Serializable settings class with no fields, so Unity stores no data for it.
 */
using System;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Internal;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins
{
    [System.Serializable]
    public class AddonServicesSettings 
    {

    }
}

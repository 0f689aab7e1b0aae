/*
 * Reports the free space, in whole megabytes, on the public external storage root by reading block
 * counts through StatFs; any failure yields 0.
 */
using System;
using Android.OS;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Mirimex.Dependency.Droid;

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
    public class ManagerMemory_Droid : IManagerMemory
    {

        public Int64 GetFreeSpaceInternal()
        {
            // An empty directory name gives the root of the public external storage, and that
            // root's file system is what gets measured.
            var externalPath = Android.OS.Environment.GetExternalStoragePublicDirectory("").ToString();
            return GetStorageInformation(externalPath);
        }
        protected long GetStorageInformation(string path)
        {
            long ret = 0;

            try
            {
                StatFs statFs = new StatFs(path);

                // API level 18 added the long block getters. Older versions use the int getters,
                // which are cast to long before multiplying so the product does not overflow.
                if ((int)Build.VERSION.SdkInt >= 18)
                {
                    var blockSize = statFs.BlockSizeLong;
                    var availBlocks = statFs.AvailableBlocksLong;
                    var availStorageSpace = availBlocks * blockSize;
                    // Only the blocks available to the app count, not those reserved for the
                    // system; for example 1,000,000 blocks × 4096 bytes gives 3906 MB after the
                    // divisions.
                    ret = availStorageSpace;
                }
                else
                {
                    ret = (long)statFs.AvailableBlocks * (long)statFs.BlockSize;
                }
            }
            catch (Exception)
            {

            }

            //MByte totale
            var resultMemory = ret / 1024L / 1024L;

            return resultMemory;
        }
    }
}

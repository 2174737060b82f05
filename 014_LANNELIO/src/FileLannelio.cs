/*
 * Deletes files either with a wait until they are really gone, or with exceptions turned into a
 * false result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using LANNELIO.IO;

namespace LANNELIO;

public static class FileLannelio
{
    public static void DeleteAndVerify(string filename)
    {
        if (File.Exists(filename))
        {
            File.Delete(filename);
            // File.Delete can return while the file still exists, for example while other handles
            // are open. The check repeats on a worker task for up to 3000 ms before failing.
            if (!Task.Run(() => { do { } while (File.Exists(filename)); }).Wait(3000))
            {
                throw new Exception(@"Failed to delete file """ + filename + @""". Unknown error.");
            }
        }
    }

    public static bool TryDelete(string filename)
    {
        try
        {
            // Returns false both when the file is missing and when deleting throws. True means
            // this call removed the file.
            if (File.Exists(filename))
            {
                File.Delete(filename);
                return true;
            }
        }
        catch (Exception e)
        {
            Console.Write("Failed to delete " + filename + ": " + e.Message);
        }
        return false;

    }
}

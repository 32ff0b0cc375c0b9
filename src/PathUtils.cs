using System.IO;

public static class PathUtils
{
    /// <summary>
    /// Creates the folder required to save the file at the specified path.
    /// </summary>
    public static void CreateFolderIfNeeded(string filename)
    {
        string folderPath = Path.GetDirectoryName(filename);
        if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
    }
}

/*
 * Writes and reads whole text files in the application's persistent data folder, each addressed by
 * its file name alone.
 */
using UnityEngine;
using System.IO;

public class FileUtils {

    public static void Save2File(string filename, string fileContent)
    {
        string path = UnityEngine.Application.persistentDataPath + "/" + filename;
        // FileMode.Create replaces any existing file of that name, so each save overwrites the
        // previous content completely.
        FileStream aFile = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter sw = new StreamWriter(aFile);
        sw.Write(fileContent);
        sw.Flush();
        sw.Close();
        aFile.Close();
    }

    public static string ReadFile(string filename)
    {
        string fileContent = string.Empty;

        string path = UnityEngine.Application.persistentDataPath + "/" + filename;
        UnityEngine.Debug.Log("read content from " + path);
        // A missing file yields an empty string instead of an exception.
        if (File.Exists(path))
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            StreamReader sr = new StreamReader(fileStream);
            fileContent = sr.ReadToEnd();
            sr.Close();
            fileStream.Close();
        }
        return fileContent;
    }
}

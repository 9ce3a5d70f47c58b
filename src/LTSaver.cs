/*
 * Declares a static entry point for saving text content to a path.
 */
using UnityEngine;
public class LTSaver
{
    public static void SaveTextFile(string path, string content)
    {
   
    }

}

using System.Collections.Generic;

/// <summary>
/// The open project's texture files (full paths), listed by all_project.OpenXml.
/// </summary>
public class xml_to_scene
{
    public static List<string> dirss = new List<string>();
}

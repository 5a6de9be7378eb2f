/*
 * Serializes the public Levels and Collectables arrays to XML at the given path and reads them
 * back; Save overwrites any existing file, while Load throws when none exists.
 */
using System.IO;
using System.Xml.Serialization;

//the player's progress, kept as Progress.xml
public class SaveProgress
{
	public int[] Levels;
	public int[] Collectables;

	public void Save(string path)
	{
		using (FileStream stream = new FileStream(path, FileMode.Create))
		{
			new XmlSerializer(typeof(SaveProgress)).Serialize(stream, this);
		}
	}

	public static SaveProgress Load(string path)
	{
		using (FileStream stream = new FileStream(path, FileMode.Open))
		{
			return (SaveProgress)new XmlSerializer(typeof(SaveProgress)).Deserialize(stream);
		}
	}
}

/*
 * Reads every .json file in a folder and its subfolders, and deserializes each one with
 * Newtonsoft.Json into one TwisonObject. A missing folder yields an empty list.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class TwisonLoader
{
	public static List<TwisonObject> Load(string folder)
	{
		List<TwisonObject> objRes = new List<TwisonObject>();
		if (Directory.Exists(folder))
		{
			string[] files = Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories);
			foreach (var f in files)
			{
				using (StreamReader streamReader = File.OpenText(f))
				{
					JsonSerializer jsonSerializer = new JsonSerializer();
                    
					// Invalid JSON in any file throws out of Load, and no partial list is
					// returned.
					objRes.Add((TwisonObject)jsonSerializer.Deserialize(streamReader, typeof(TwisonObject)));
				}
			}
		}
		
		return objRes;
	}
}

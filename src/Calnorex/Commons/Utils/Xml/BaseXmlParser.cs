using System;
using System.IO;
using log4net;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Utils.Xml
{
	/// <summary>
	/// Loads the text of one XML file, from the game's resources or from the file system, and
	/// reads it into a T through the game's serializer.
	/// </summary>
	public abstract class BaseXmlParser<T>
	{
		protected readonly ILog log;

		protected string xml;

		protected BaseXmlParser()
		{
			log = LogManager.GetLogger(GetType());
		}

		/// <summary>
		/// The extension is part of the asset path, e.g. "Data/skins" and ".xml".
		/// </summary>
		protected void LoadFromResources(string path, string extension)
		{
			var asset = AssetsManager.Load2<TextAsset>(path + extension);
			if (asset == null)
			{
				throw new Exception("Resource " + path + extension + " not found");
			}
			xml = asset.text;
		}

		protected void LoadFromFileSystem(string path)
		{
			if (!File.Exists(path))
			{
				throw new Exception("File " + path + " not found");
			}
			xml = File.ReadAllText(path);
		}

		/// <summary>
		/// Reads the text loaded last.
		/// </summary>
		protected T Deserialize()
		{
			return GameSerializer.Deserialize<T>(xml);
		}
	}
}

using System;
using System.IO;
using UnityEngine;

namespace AssemblyCSharp.Tests.Profiles
{
	/// <summary>
	/// Starts each test on a fresh engine world that reads the shipped resources and keeps its
	/// preferences in a folder of its own, removed afterwards.
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected static readonly string ShippedResources = Path.Combine(AppContext.BaseDirectory, "Resources");

		private readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "profiles-tests-" + Guid.NewGuid().ToString("N"));
		private readonly string shippedPrefs = EngineHost.PersistentDataPath;

		protected EngineTest()
		{
			EngineHost.ResourcesPath = ShippedResources;
			EngineHost.PersistentDataPath = prefsFolder;
			EngineHost.Reset();
		}

		public virtual void Dispose()
		{
			EngineHost.ResourcesPath = ShippedResources;
			EngineHost.PersistentDataPath = shippedPrefs;
			EngineHost.Reset();
			if (Directory.Exists(prefsFolder))
			{
				Directory.Delete(prefsFolder, true);
			}
		}
	}
}

// Stand-in for the Unity engine (no renderer, no sound output): Debug, Random, Screen, QualitySettings, AudioListener, Resources, LayerMask.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { EngineHost.Error(message == null ? "Null" : message.ToString()); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		internal static void Reset() { rng = new System.Random(0); }
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
	}

	/// <summary>
	/// Fixed at 1280 by 720 here; Unity reports the real screen size.
	/// </summary>
	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class QualitySettings
	{
		internal static int level = 5;
		public static void SetQualityLevel(int index) { level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() => level;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
				// Undefined names give 8 here; Unity returns -1.
				default: return 8;
			}
		}
	}
}

using UnityEngine;


/// <summary>
/// 辅助类
/// </summary>
public class Helper {

	/// <summary>
	/// 根据平台获取上层文件目录
	/// </summary>
	/// <returns>The streaming assets path.</returns>
	/// <param name="subUrl">Sub URL.</param>
	public static string GetStreamAssetsByPlatform(string subUrl) {
		// subUrl should begin with "/", as the XML paths do, because it is appended directly.
		return Application.streamingAssetsPath + subUrl;
	}

	public static string GetStreamAssetsByPlatform() {
		return Application.streamingAssetsPath;
	}

	/// <summary>
	/// Converts 0–255 channel values to Unity's 0–1 range; for example, 255, 128, 0 gives 1, 0.502,
	/// 0.
	/// </summary>
	public static Color ColorToOne(float x, float y, float z) {
		return new Color (x / 255, y / 255, z / 255);
	}
}

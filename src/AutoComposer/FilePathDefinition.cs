/*
 * Resource path helpers: GetViewUiUrl("x") yields "prefab/view_ui/x".
 */
namespace AutoComposer

{
	/// <summary>
	/// ファイルパス定義クラス
	/// </summary>
	public class FilePathDefinition
	{
		//prefab
		// view_ui
		public static readonly string PREFAB_VIEW_UI = "prefab/view_ui";

		public static string GetViewUiUrl(string path)
		{
			return PREFAB_VIEW_UI + "/" + path;
		}
	}
}

/*
 * Scene identifiers; view1 starts at zero, so max counts the non-negative scene slots.
 */
namespace AutoComposer

{
	/// <summary>
	/// シーンタイプ定義
	/// </summary>
	public enum SceneType
	{
		none 				= -2,
		intro 			= -1,
		view1				,
		view2				,
		view3				,
		export				,
		max
	}
}

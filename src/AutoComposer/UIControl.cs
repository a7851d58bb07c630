/*
 * Keeps a canvas alive across scene loads and creates each view prefab only the first time it is
 * requested, under a serialized parent object. LoadView maps a SceneType to a prefab path and a
 * parent, creates the instance through ResourceManager and Util.AddChild, and caches the
 * BaseViewController it finds so that later calls return that instance.
 */
namespace AutoComposer

{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	/// <summary>
	/// UI画面を管理する
	/// </summary>
	public class UIControl : MonoBehaviour
	{
		[SerializeField]
		private Canvas canvas_;
		public Canvas CanvasComponent
		{
			get { return canvas_; }
		}

		[SerializeField]
		private CanvasScaler canvasScaler_;
		public CanvasScaler CanvasScaler
		{
			get { return canvasScaler_; }
		}

		[SerializeField]
		private GameObject view1Title;
		[SerializeField]
		private GameObject view2Selected;
		[SerializeField]
		private GameObject view3Connection;


		/// <summary>
		/// There is one slot for each non-negative scene type below max: view1 through export are
		/// indices 0 to 3, so the array has 4 entries.
		/// </summary>
		private BaseViewController[] viewControllers_ = new BaseViewController[(int)SceneType.max];

		#region Unity
		private void Awake()
		{
			// Keeps this object, and with it the cached view controllers, when a new scene loads.
			DontDestroyOnLoad(gameObject);
		}

		#endregion

		public BaseViewController LoadView(SceneType sceneType)
		{
			print("BaseViewController GDGOO");

			// none and intro are negative and max is past the end, so they are rejected before the
			// cache is indexed.
			if ((int)sceneType < 0 || (int)sceneType >= (int)SceneType.max)
			{
				return null;
			}
			// すでに読み込み済みの場合は、カタログされたViewControllerを返却する
			if (viewControllers_[(int)sceneType] != null)
			{
				return viewControllers_[(int)sceneType];
			}

			var path = new FilePath();
			GameObject parentObject = null;

			switch (sceneType)
			{
				case SceneType.view1:
					path = new FilePath(FilePathDefinition.PREFAB_VIEW_UI, "PanelFirst");
					parentObject = view1Title;
					break;
				case SceneType.view2:
					parentObject = view2Selected;
					path = new FilePath(FilePathDefinition.PREFAB_VIEW_UI, "PanelScanList");
					break;
				case SceneType.view3:
					parentObject = view3Connection;
					path = new FilePath(FilePathDefinition.PREFAB_VIEW_UI, "PanelContoller");
					break;
				// export has a slot but no prefab, so it returns null without caching anything.
				default:
					return null;
			}

			// 親オブジェクトにロードしたオブジェクトを追加する
			var obj = Util.AddChild(parentObject, 
				ResourceManager.Instance.Load<GameObject>(path));	

			if (obj != null)
			{
				viewControllers_[(int)sceneType] = obj.GetComponent<BaseViewController>();
				return viewControllers_[(int)sceneType];
			}

			return null;
		}
	}
}

/*
 * Keeps the current view type and its controller. On a change it calls OnExitView on the old
 * controller before UIManager shows the new one.
 */
using UnityEngine;

namespace AutoComposer
{
    public class SceneManager : Singleton<SceneManager>
    {
        private SceneType curSceneType_ = SceneType.none;
        private BaseViewController curViewControl_ = null;

        public void SetView(SceneType sceneType, Metadata inputParam = null)
        {
            if (sceneType != curSceneType_) // 중복 호출
            {
                if (curViewControl_ != null)
                {
                    curViewControl_.OnExitView();
                }

                curSceneType_ = sceneType;
                // The returned controller is the one whose OnExitView runs on the next change.
                curViewControl_ = Singleton<UIManager>.Instance.SetView(sceneType, inputParam);
            }
        }
    }
}

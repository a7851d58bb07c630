using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// One group inside a set: sequence entries run in order, the others start together at once.
/// </summary>
[System.Serializable]
public class TweenGroupElement
{
  [SerializeField]
  public TweenGroup groupObject_ = null;
  [SerializeField]
  public bool isSequence_ = true;
}

[System.Serializable]
public class TweenGroupSet
{
  [SerializeField]
  public string name_ = null;
  [SerializeField]
  public bool isAutoPlay_ = false;
  [SerializeField]
  public UnityEvent groupFinishAction_ = null;
  [SerializeField]
  public float timeoutDuration_ = 0.0f;
  [SerializeField]
  public UnityEvent groupTimeoutAction_ = null;
  [SerializeField]
  public List<TweenGroupElement> groupList_ = new List<TweenGroupElement>();
  /// <summary>
  /// Serialized but not used: StartGroupPlay always begins at index 0.
  /// </summary>
  public int startGroupIndex_ = 0;

  private int currentGroupIndex_ = 0;
  private MonoBehaviour parentController_ = null;

  /// <summary>
  /// Finds the next sync element index.
  /// </summary>
  /// <returns>The next sync element index.</returns>
  /// <param name="startIndex">Start index.</param>
  public int FindNextSyncElementIndex(int startIndex)
  {
    // Returns the first index at or after startIndex marked as sequence, or -1 if there is none.
    for (int i = startIndex; i < groupList_.Count; ++i) {
      if (groupList_[i].isSequence_) {
        return i;
      }
    }
    return -1;
  }

  /// <summary>
  /// Start the group tween.
  /// </summary>
  /// <param name="controller">Controller.</param>
  public void StartGroupPlay(MonoBehaviour controller)
  {
    parentController_ = controller;

    // it will play async tween
    AsyncActionStart();

    // The timeout runs on its own timer alongside the sequence and is not cancelled when the
    // sequence finishes first.
    if (groupTimeoutAction_ != null && timeoutDuration_ > 0.0f) {
      if (timeoutDuration_ > 0.0f) {
        LTDescr descr = LeanTween.delayedCall(parentController_.gameObject, timeoutDuration_, () =>
        {
                      // Timeout callback!
                      groupTimeoutAction_.Invoke();
        });
        if (descr != null) {
          descr.setIgnoreTimeScale(true);
        }
      }
    }
    
    // Non-sequence groups are started before the first sequence group, so they all begin in the
    // same frame.
    OnStart(0);
  }

  /// <summary>
  /// Play the all of not sequence element.
  /// </summary>
  public void AsyncActionStart()
  {
    for (int i = 0; i < groupList_.Count; ++i) {
      if (groupList_[i].isSequence_ == false) {
        // Entries with no group object are skipped here, but OnStart does not check for them.
        if (groupList_[i].groupObject_ != null) {
          if(groupList_[i].groupObject_.TweenArray != null) {
            for (int j = 0; j < groupList_[i].groupObject_.TweenArray.Length; ++j) {
              // Each tween is reset to its from_ values before starting, so replays begin from a
              // known pose.
              groupList_[i].groupObject_.TweenArray[j].OnReset();
              groupList_[i].groupObject_.TweenArray[j].OnStart();
            }  
          }      
        }
      }
    }
  }

  /// <summary>
  /// Start with specific group index.
  /// </summary>
  /// <param name="startIndex">Start index.</param>
  public void OnStart(int startIndex)
  {
    // Too large an index only logs; a negative index is not checked here.
    if (groupList_.Count <= startIndex) {
      Debug.Log("out of index group : " + startIndex);
      return;
    }

    int syncIndex = FindNextSyncElementIndex(startIndex);
    if (syncIndex < 0) {
      return;
    }

    currentGroupIndex_ = syncIndex;
    Action finishCallback = () =>
    {
      // The search continues after this group; when nothing remains, the set's finish event fires.
      int nextSyncIndex = FindNextSyncElementIndex(syncIndex + 1);
      if (nextSyncIndex < 0) {
        if (groupFinishAction_ != null) {
          groupFinishAction_.Invoke();
        }
        return;
      }

      //  Play next the group's tween
      OnStart(nextSyncIndex);
    };

    // groupObject_ must be set on every sequence entry, or this throws.
    TweenGroupElement tweenGroup = groupList_[currentGroupIndex_];
    if (tweenGroup.groupObject_.TweenArray != null) {
      tweenGroup.groupObject_.finishAction_ = finishCallback;

      // Set the time over callback for the tween group
      LTDescr descr = LeanTween.delayedCall(tweenGroup.groupObject_.Duration, () =>
      {
        if (tweenGroup.groupObject_.finishAction_ != null) {
          tweenGroup.groupObject_.finishAction_();
        }
      });
      // Step timing follows real time, so a timeScale of 0 does not stall the sequence.
      descr.setIgnoreTimeScale(true);

      for (int i = 0; i < tweenGroup.groupObject_.TweenArray.Length; ++i) {
        tweenGroup.groupObject_.TweenArray[i].OnReset();
        tweenGroup.groupObject_.TweenArray[i].OnStart();
      }
    }
  }

    /// <summary>
    /// Tween stop function.
    /// </summary>
    public void TweenStop()
    {
        for (int i = 0; i < groupList_.Count; ++i) {
            TweenGroupElement group = groupList_[i];
            if (group.groupObject_ != null && group.groupObject_.TweenArray != null) {
                for (int j = 0; j < group.groupObject_.TweenArray.Length; ++j) {
                    group.groupObject_.TweenArray[j].TweenStop();
                }
            }
        }
    }
}


/// <summary>
/// Plays child TweenGroups either directly by index or through named TweenGroupSets.
/// </summary>
[AddComponentMenu("PS Tween/Tween Group Controller")]
public class TweenGroupController : MonoBehaviour
{
  [SerializeField]
  private bool isSequentialPlay_ = false;
  [SerializeField]
  private int startGroupIndex_ = 0;
  [SerializeField]
  private UnityEvent groupFinishAction_ = null;
  [SerializeField]
  private bool useTweenGroupSet_ = false;
  [SerializeField]
  private List<TweenGroupSet> tweenGroupSet_ = new List<TweenGroupSet>();

  private List<TweenGroup> tweenGroupList_;
  private int currentGroupIndex_ = 0;

  private void Awake()
  {
    tweenGroupList_ = new List<TweenGroup>();

    for (int i = 0; i < transform.childCount; ++i) {
      // Only the first TweenGroup under each direct child is taken, so the order of children sets
      // the group indices.
      TweenGroup tweenGroup = transform.GetChild(i).transform.GetComponentInChildren<TweenGroup>();
      if (tweenGroup != null) {
        tweenGroupList_.Add(tweenGroup);
      }
    }
  }

  private void Start()
  {
    if (!useTweenGroupSet_) {
      // A negative start index turns auto-play off.
      if (tweenGroupList_.Count > 0 && startGroupIndex_ >= 0) {
        OnStart(startGroupIndex_);
      }
    }
    else {
      for (int i = 0; i < tweenGroupSet_.Count; ++i) {
        if (tweenGroupSet_[i].isAutoPlay_) {
          tweenGroupSet_[i].StartGroupPlay(this);
        }
      }
    }
  }

  /// <summary>
  /// Play the tween group
  /// </summary>
  /// <param name="startIndex">Start index</param>
  public void OnStart(int startIndex)
  {
    if (tweenGroupList_.Count <= startIndex || startIndex < 0) {
      Debug.Log("out of index group : " + startIndex);
      return;
    }

    // for counting
    int tweenCount = 0;
    currentGroupIndex_ = startIndex;

    // Play the tween group
    Action finishCallback = () =>
    {
      tweenCount++;
      // Tweens that never call finishAction, such as an attach tween with no delay, keep this from
      // ever firing.
      if (tweenGroupList_[startIndex].TweenArray.Length == tweenCount) {
        // groupFinishAction_ must be set or this throws when the group finishes.
        groupFinishAction_.Invoke();

        if (isSequentialPlay_) {
          // In sequential mode this steps on until OnStart reaches an index past the end and logs.
          OnStart(currentGroupIndex_ + 1);
        }
      }
    };

    TweenGroup group = tweenGroupList_[startIndex];
    if (group.TweenArray != null) {
      for (int i = 0; i < group.TweenArray.Length; ++i) {
        group.TweenArray[i].OnReset();
        group.TweenArray[i].OnStart(null, finishCallback);
      }
    }
  }

  /// <summary>
  /// Tween restart
  /// </summary>
  public void OnRestart()
  {
    // if the currently tween is working, stop the tween
    TweenStop();

    // start the group tween
    OnStart(startGroupIndex_);
  }

  /// <summary>
  /// Tween stop function.
  /// </summary>
  public void TweenStop()
  {
    if (!useTweenGroupSet_) {
      for (int i = 0; i < tweenGroupList_.Count; ++i) {
        TweenGroup group = tweenGroupList_[i];

        // This path assumes each group has a tween array; an array would be null only if Awake had
        // not run.
        for (int j = 0; j < group.TweenArray.Length; ++j) {
          group.TweenArray[j].TweenStop();
        }
      }
    }
    else {
      for (int i = 0; i < tweenGroupSet_.Count; ++i) {
        tweenGroupSet_[i].TweenStop();
      }
    }
  }

  /// <summary>
  /// Determines whether this instance is available group set the specified groupName.
  /// </summary>
  /// <returns><c>true</c> if this instance is available group set the specified groupName; otherwise, <c>false</c>.</returns>
  /// <param name="groupName">Group name.</param>
  public bool IsAvailableGroupSet(string groupName)
  {
    if (useTweenGroupSet_) {
      TweenGroupSet groupSet = tweenGroupSet_.Find(group =>
      {
        // A set with a null name_ throws here rather than failing to match.
        return group.name_.Equals(groupName);
      });
      if (groupSet != null) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Starts the tween group.
  /// </summary>
  /// <param name="groupName">Group name.</param>
  public void OnStartGroup(string groupName)
  {
    // Works even when useTweenGroupSet_ is false; an unknown name is ignored.
    TweenGroupSet groupSet = tweenGroupSet_.Find(group =>
    {
      return group.name_.Equals(groupName);
    });
    if (groupSet != null) {
      groupSet.StartGroupPlay(this);
    }
  }

  /// <summary>
  /// Add the handler action.
  /// </summary>
  /// <param name="groupName">Group name.</param>
  /// <param name="action">Action.</param>
  public void AddGroupCloseHandle(string groupName, UnityAction action)
  {
    TweenGroupSet groupSet = tweenGroupSet_.Find(group =>
    {
      return group.name_.Equals(groupName);
    });
    if (groupSet != null) {
      // groupFinishAction_ must already exist; sets built in the inspector create it.
      groupSet.groupFinishAction_.AddListener(action);
    }
  }

  /// <summary>
  /// This function will invoke with controller group.
  /// </summary>
  public void OnTweenGroupComplete()
  {
    Debug.Log("parent - OnTweenGroupComplete");
  }

  /// <summary>
  /// This function check specific groups if the items has one sequence.
  /// </summary>
  /// <param name="groupSet">Group set.</param>
  public bool CheckSequenceItems(TweenGroupSet groupSet)
  {
    if (groupSet != null) {
      foreach (TweenGroupElement item in groupSet.groupList_) {
        if (item.isSequence_) {
          return true;
        }
      }
    }
    return false;
  }
}

using System;

public enum Mode
{
	/// <summary>
	/// 레벨 에디터 모드
	/// </summary>
	LevelEditorMode,
	/// <summary>
	/// 게임 모드
	/// </summary>
	GameplayMode
}

public enum GameState
{
    /// <summary>
    /// PREPARE
    /// </summary>
    Prepare = 0,
    /// <summary>
    /// PLAYING
    /// </summary>
    Playing,
    /// <summary>
    /// PAUSED
    /// </summary>
    Paused,
    /// <summary>
    /// PRE_GAMEOVER
    /// </summary>
    PreGameOver,
    /// <summary>
    /// GAMEOVER
    /// </summary>
    GameOver
}


[Serializable]
public enum RotateDirection

{
	/// <summary>
	/// Stored values follow declaration order, so reordering changes their meaning.
	/// </summary>
	Right,
	Left
}

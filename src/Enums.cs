// A stored 0 means ON for both settings.
public enum SFX { ON = 0, OFF = 1 }

public enum MUSIC { ON = 0, OFF = 1 }

/// <summary>
/// HUD.update sets PAUSE on a pause click and GAMEOVER when Timer reaches zero.
/// </summary>
public enum GAME_STATE { INITIALIZE, LOADING, RUNNING, PAUSE, GAMEOVER, GAMEEND }

/// <summary>
/// HUD sets LOSS on timeout.
/// </summary>
public enum EVOLUTION { WIN, LOSS }

public enum GAME_PLAY_TYPE { SMALL_DEVICES, BIG_DEVICES }

public enum CAMERA_PANNING_STATES { DEFAULT, Q1, Q2, Q3, Q4 }

public enum OBJECT_TYPE { IDLE, SELECTABLE }

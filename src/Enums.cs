/// <summary>
/// The kit's shared enums, with the values their users name.
/// </summary>
public enum PlayerState { IDLE, IN_GAME, RESULTS }

/// <summary>
/// SETUP after SetupLevel, IN_GAME from the first press, RESULTS once the run has ended.
/// </summary>
public enum GAME_STATE { SETUP, IN_GAME, RESULTS }

public enum POLE_STATE { GAPFIXED, GAPMOVING, GAPCLOSING, GAPCHANGEPOS, GAPCHOMPING, GAPFIXEDANIM }

public enum WindDirection { LEFT, RIGHT }

public enum FLYANIMTYPE { FLYFROMTOP }

public enum ShaderEnum { Diffuse, Transparent }

public enum MOVESTATES { NONE, READY }

/*
 * Shared enums for AR mode, UI layout, cells and anchor search.
 */
using System;

[Flags]
public enum ARType
{
    None = 0,
    Vuforia = 1 << 0,
    EnvAR = 1 << 1
}

public enum UIType
{
	Normal,
	Fixed,
	PopUp,
	None,
	GameObject,
}

public enum UIFillMode
{
	None,
	Top,
	Bottom,
	TopAndBottom,
}

public enum CellType{
	NEW,
	PAPER,
	PLANET,
	ENVAR,
	/// <summary>
	/// Aliases: IMAGE equals PAPER, VIRTUAL equals ENVAR.
	/// </summary>
	IMAGE = PAPER,
	VIRTUAL = ENVAR,
}

public enum AnchorFinderStatus
{
    Finding,
    Found,
    NotReady
}

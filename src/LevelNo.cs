/// <summary>
/// Inspector choice of level; the value is the level index.
/// </summary>
public enum LevelNo { Level0, Level1, Level2, Level3, Level4, Level5 }

/// <summary>
/// The character's animation states, sent through EventDelegate.AnimationChange.
/// </summary>
public enum EnumAnimationType { Idile, wrrapingToRoll, RollPosition, BackWordWalking, fly, Win }

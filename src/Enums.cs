public enum Command { None, Up, Down, Forward, BackWard, UpForward, UpBackward, Block, Attack, Kick, Idle }

public enum CharacterType { Player, Enemy, Boss }

public enum AttackType { None, Kick, HandAttack }

public enum EffectType { Hit, Slash1, Slash2 }

public enum AudioType { BtnClick, Died, Lose, Win, UpgradeItem, PopupClaim }

public enum SoundType { SoundFx }

public enum ItemType { None, Weapon, Ring, Armor, Helmet, Boot }

public enum EquipmentState { Lock, UnLock, Equip }

public enum LevelType { Lock, Unlock, Pass }

public enum QuestState { CantGet }

public enum GameMode { Campaign, Survival, BossMode }

public enum WeaponType { Near, Normal, Far }

public enum PoolType { ShopItem, InvenItem }

public enum ShopTabType { Skin, Item }

/// <summary>
/// Set from the combo being played: a jump or jump kick leaves the ground, so a hit during it
/// knocks the fighter down.
/// </summary>
public enum JumpType { None, Jump, JumpKick }

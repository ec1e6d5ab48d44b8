/// <summary>
/// String constants used as shared keys: pool names, tags, table names and leaderboard identifiers.
/// Because they are `const`, each value is compiled into every caller, so changing a value needs
/// every dependent assembly rebuilt. Lookups match the string value, not the constant's name.
/// </summary>
public class GlobalKeys
{
    public const string UserDocument = "UserDocument";
    public const string Missions = "Missions";
    public const string FacebookMissions = "FacebookMissions";
    public const string Achievements = "Achievements";
    public const string Guns = "Guns";
    public const string Items = "Items";
    /// <summary>
    /// The value "Humanoid" differs from the constant's name, so anything keyed by this pool
    /// matches "Humanoid".
    /// </summary>
    public const string PoolHumanoidAndEvents = "Humanoid";
    /// <summary>
    /// The value "ParticlesPool" also differs from the name.
    /// </summary>
    public const string PoolProjectileEffect = "ParticlesPool";
    public const string PoolDeathSpawnObjects = "DeathSpawnObjects";
    public const string PoolProjectiles = "Projectile";
    public const string PoolShells = "Shell";
    public const string POOL_ITEMMODELS = "ItemModels";
    public const string EnemyTag = "Enemy";
    public const string SurvivorTag = "Survivor";
    public const string DefenceBuildingTag = "DefenceBuilding";
    public const string GAMING_MESSAGE = "GamingMessage";
    public const string ZOMBIE_TABLE = "Zombie";
    public const string MOVE_TABLE = "Move";
    public const string HEALTH_TABLE = "Health";
    public const string CUTSCENE_FOCUS_TAG = "CutSceneFocus";
    public const string CUTSCENE_VICTORY_TAG = "VictoryCutScene";
    public const string CUTSCENE_START_TAG = "StartCutScene";
    public const string CUTSCENE_LOSE_TAG = "LoseCutScene";
    public const string CUTSCENE_ANIMATION_TAG = "AnimationCutScene";
    public const string GAME_MAP_TABLE = "GameMap";
    public const string HEALTH_BAR_PANEL_TAG = "HealthBarPanel";

    //Leaderboard keys.
    public const string LEADERBOARD_NORMAL_SCORE = "LEADERBOARD_NORMAL_SCORE_ID";
    /// <summary>
    /// The leaderboard values are the constant names with an "_ID" suffix.
    /// </summary>
    public const string LEADERBOARD_INFINITY_SCORE = "LEADERBOARD_INFINITY_SCORE_ID";
    public const string LEADERBOARD_KILLED_ZOMBIES = "LEADERBOARD_KILLED_ZOMBIES_ID";
    public const string LEADERBOARD_PLAYER_LEVEL = "LEADERBOARD_PLAYER_LEVEL_ID";
    public const string LEADERBOARD_GUNS_COUNT = "LEADERBOARD_GUNS_COUNT_ID";

}

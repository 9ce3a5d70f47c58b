/// <summary>
/// 游戏里用到的常量名：敌人动画片段名与敌人模型的标签。
/// Constants, so they can be used as switch cases (GroundEnemyAIBase.GetAnimationSpeed).
/// </summary>
public static class Constant
{
    public static class EnemyAnimationName
    {
        public const string Run = "Run";
        public const string Ready = "Ready";
        public const string Attack = "Attack";
        public const string Die = "Die";
        public const string Spawn = "Spawn";
        public const string Hide = "Hide";
    }

    public static class EnemyTag
    {
        // WeaponController checks the same literal when a shot hits a model.
        public const string CommonEnemy = "CommonEnemy";
    }
}

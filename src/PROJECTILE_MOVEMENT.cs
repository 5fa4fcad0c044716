/// <summary>
/// Names projectile movement kinds; PM_MAX, valued 1, counts them.
/// </summary>
public enum PROJECTILE_MOVEMENT
{
    PM_SPIRAL,
    PM_MAX
}

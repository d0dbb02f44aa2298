/// <summary>
/// Kind of a mission; picks its type text, whether it pays a reward and how it ends.
/// SURVIVING is the escort kind that MissionManager completes when the escorted follower arrives.
/// </summary>
public enum MissionType
{
    DEFEND,
    DESTROY,
    FREEFLIGHT,
    SURVIVAL,
    LANDING,
    SURVIVING
}

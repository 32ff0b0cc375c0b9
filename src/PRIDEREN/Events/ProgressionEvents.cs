/*
 * Progression signals: enabling, disabling and committing experience gain; experience, health and
 * level updates; and the user finishing the view.
 */
namespace PRIDEREN.Events
{
    public enum ProgressionEvents
    {
        EnableExperienceGain = 0,
        DisableExperienceGain = 1,
        CommitExperienceGain = 2,
        ExperienceUpdated = 3,
        UserFinishedView = 4,
        HealthUpdated = 5,
        LevelUpdated = 6
    }
}

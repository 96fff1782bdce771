/*
 * Names the animation events a character raises, such as sounds, damage timing, movement locking
 * and attack start and end.
 */
using UnityEngine;

public enum CharacterAnimationEventType
{
    /// <summary>
    /// Later members count up from zero, so reordering or inserting changes their numbers.
    /// </summary>
    StepTaken = 0,
    AttackStartSound,
    AttackVoiceStartSound,
    AttackApplyDamage,
    SkillAttackEnded,
    SkillAttackTriggerEffect,
    DisableMovement,
    EnableMovement,
    AttackSpecialStartSound,
    VoiceCastSound,
    VoiceChargeCastSound,
    AttackAnimationStarted,
    AttackAnimationEnded,
    PlayAudioClip,
}

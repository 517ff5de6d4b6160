namespace Z.Tools.ZTween
{
    /// <summary>
    /// What a ZTween writes its current value to on each update.
    /// </summary>
    public enum ZTweenActionType
    {
        NONE,
        AUDIO_VOLUME,
        TRANSFORM_POSITION,
        TRANSFORM_POSITION_LOCAL,
        TRANSFORM_ROTATION,
        TRANSFORM_ROTATION_LOCAL,
        TRANSFORM_SCALE_LOCAL,
        TRANSFORM_ANCHORED_POSITION,
        TRANSFORM_ANCHORED_POSITION_3D,
        COLOR_SPRITE,
        ALPHA_SPRITE,
        COLOR_UI,
        ALPHA_UI
    }
}

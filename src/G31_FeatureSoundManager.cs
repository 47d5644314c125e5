/// <summary>
/// G31 feature sounds: indices into the feature's AudioManager clip list.
/// </summary>
public class G31_FeatureSoundManager
{
    public enum Feature_SoundEffect_List
    {
        Feature_car = 0,
        Feature_wild = 1,
    }
}

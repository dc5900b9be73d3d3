using Core.Utils;
using DrawItServerObject;

public class DrawItGameSettingsManager : Evrario.GameSettingsManager
{
    public static DrawItGameSettingsManager Instance
    {
        get { return GetTypedInstance<DrawItGameSettingsManager>(); }
    }

    // The cross promotions are asked for first, so they are in when the settings start the game.
    protected override void Start()
    {
        _ = MonoSingleton<CrossPromotionManager>.Instance;
        base.Start();
    }

    public new DrawItGameSettings GetGameSettings()
    {
        return base.GetGameSettings() as DrawItGameSettings;
    }

    public void SetTutorialTime(long time)
    {
        SaveDataManager.SetLong("TUTORIAL_TIME", time);
    }
}

/// <summary>
/// Disables the button once the saved level reaches Constants.instance.maxLevel. The check runs on
/// enable after Start and after a level-up purchase succeeds, and is skipped while Constants is
/// absent.
/// </summary>
public class UILevelUpButton : UIButton
{
  protected override void OnEnable()
  {
    base.OnEnable();
    if(m_started)
      UpdateButtonState();
  }

  void UpdateButtonState()
  {
    if(null == Constants.instance)
      return;
    
    int level = SaveData.GetLevel();
    int maxLevel = Constants.instance.maxLevel;

    controlIsEnabled = (level < maxLevel);
  }

  void OnPurchaseLevelUpSuccess()
  {
    UpdateButtonState();
  }
}

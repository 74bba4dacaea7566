public class BestMoneyTextMesh : TextMeshUpdater
{
  public string _LeagueName;
  
  protected override string GetMeshTextString()
  {
    // The format uses thousands separators and prints zero as "0", because "#,#" alone would give
    // an empty string for zero.
    return (SaveData.GetLeagueBestMoney (_LeagueName)).ToString("#,#;-#,#;0");
  }
}

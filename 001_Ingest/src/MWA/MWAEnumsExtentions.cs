namespace Ingest.MWA
{
  using System;
  using System.Text;
  /// <summary>
  /// MWA BOMLib XML Enum Extention.
  /// </summary>
  public static class MWAEnumsExtentions
  {
    /// <summary>
    /// To create property search prefix.
    /// </summary>
    /// <param name="index">The index of port.</param>
    /// <returns>created property search prefix</returns>
    public static string CreatePortPropertyPrefix(int index)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("R").Append(index).Append("_");
      return sb.ToString();
    }

    /// <summary>
    /// To create port property key.
    /// </summary>
    /// <param name="sufix">The sufix.</param>
    /// <param name="index">The index of port.</param>
    /// <returns></returns>
    public static string CreatePortPropertyKey(this ProviderPortPropertyKeys sufix, int index)
    {
      return CreatePortPropertyPrefix(index) + sufix.ToString();
    }

    /// <summary>
    /// To create port property key.
    /// </summary>
    /// <param name="sufix">The sufix.</param>
    /// <param name="prefix">The prefix.</param>
    /// <returns></returns>
    public static string CreatePortPropertyKey(this ProviderPortPropertyKeys sufix, string prefix)
    {
      return prefix + sufix.ToString();
    }
  }
}

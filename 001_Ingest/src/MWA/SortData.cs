namespace Ingest.MWA
{
  using Utility;

  /// <summary>
  /// Sort data class.
  /// For GetTransferJobsSorted.
  /// </summary>
  public class SortData
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SortData"/> class.
    /// </summary>
    public SortData()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SortData"/> class.
    /// </summary>
    /// <param name="name">The property name.</param>
    /// <param name="operation">The compare operator.</param>
    public SortData(string name, SortOperator operation)
    {
      this.Name = name;
      this.Operation = operation;
    }

    /// <summary>
    /// Gets or sets the property name.
    /// </summary>
    /// <value>
    /// The property name.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the sort operator.
    /// </summary>
    /// <value>
    /// The sort operator.
    /// </value>
    public SortOperator Operation { get; set; }

    /// <summary>
    /// Convert this instance to query string.
    /// </summary>
    /// <returns>The query string.</returns>
    /// <exception cref="System.InvalidOperationException">
    /// Operation is not setted.
    /// </exception>
    public string ToCompareExpression()
    {
      string result = string.Empty;

      switch (this.Operation)
      {
        case SortOperator.None:
          throw new System.InvalidOperationException();

        default:
          string tmp = (this.Operation == SortOperator.Ascend) ? "+" : "-";
          result = string.Format("sort={0}{1}", this.Name, tmp);
          break;
      }

      return result;
    }

    /// <summary>
    /// Return a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      return string.Format("Name: {0}, Operation: {1}", this.Name, this.Operation);
    }
  }
}

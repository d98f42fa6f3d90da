namespace Ingest.MWA
{
  using System.Linq;
  using Utility;

  /// <summary>
  /// Compare data class.
  /// For GetTransferJobsSorted.
  /// </summary>
  public class CompareData
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CompareData"/> class.
    /// </summary>
    public CompareData()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompareData" /> class.
    /// </summary>
    /// <param name="name">The property name.</param>
    /// <param name="value">The property value.</param>
    /// <param name="operation">The operation.</param>
    public CompareData(string name, object value, CompareOperator operation)
    {
      this.Name = name;
      this.Value = value;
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
    /// Gets or sets the property value.
    /// </summary>
    /// <value>
    /// The property value.
    /// </value>
    public object Value { get; set; }

    /// <summary>
    /// Gets or sets the operation.
    /// </summary>
    /// <value>
    /// The operation.
    /// </value>
    public CompareOperator Operation { get; set; }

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

      if (this.Operation == CompareOperator.None)
      {
        throw new System.InvalidOperationException();
      }

      result = string.Format("{0}{1}{2}", this.Name, Utils.ToString(this.Operation), this.Value);

      Logger.WriteDebug("result: {0}", result);
      return result;
    }

    /// <summary>
    /// Return a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      return string.Format("Name: {0}, Value: {1}, Operation: {2}", this.Name, this.Value, this.Operation);
    }
  }

  /// <summary>
  /// Compare join data class.
  /// For GetTransferJobsSorted.
  /// </summary>
  public class CompareJoinDataCollection
  {
    /// <summary>
    /// The compare data list.
    /// </summary>
    private System.Collections.Generic.List<CompareData> compareDataList;

    /// <summary>
    /// Initializes a new instance of the <see cref="CompareJoinDataCollection" /> class.
    /// </summary>
    public CompareJoinDataCollection()
    {
      this.compareDataList = new System.Collections.Generic.List<CompareData>();
    }

    /// <summary>
    /// Gets the get the count of list.
    /// </summary>
    /// <value>
    /// The count.
    /// </value>
    public int Count { get { return this.compareDataList.Count; } }

    /// <summary>
    /// Adds the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public void Add(CompareData data)
    {
      this.compareDataList.Add(data);
    }

    /// <summary>
    /// Removes the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    public void Remove(CompareData data)
    {
      this.compareDataList.Remove(data);
    }

    /// <summary>
    /// Convert this instance to query string.
    /// </summary>
    /// <returns>The query string.</returns>
    public string ToCompareExpression()
    {
      string compareData = string.Join(",", this.compareDataList.Select(o => o.ToCompareExpression()).ToArray());
      return string.Format("filter={0}", compareData);
    }
  }
}

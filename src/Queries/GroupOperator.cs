namespace Cyriren.Search.Queries
{
    /// <summary>
    /// Перечисление логических операторов для сочетания операций
    /// </summary>
    public enum GroupOperator
    {
        /// <summary>
        /// Логическое И
        /// </summary>
        And,

        /// <summary>
        /// Логическое ИЛИ
        /// </summary>
        Or
    }
}

namespace Cyriren.Search.Queries
{
    /// <summary>
    /// Этот заготовка для предполагаемого функционала, который позволит работать с клиентскими запросами на стороне клиента,
    /// выполняя их оптимизацию на ходу.
    /// </summary>
    internal interface IQueryVisitor
    {
        /// <summary>
        /// There is one Visit overload per query type. Adding a query type means adding an overload
        /// here and in every implementation.
        /// </summary>
        void Visit(GroupQuery query);
        void Visit(NotQuery query);
        void Visit(HasTokenQuery query);
        void Visit(HasTokensQuery query);
        void Visit(ContainsTextQuery query);
        void Visit(DateTimeRangeQuery query);
        void Visit(NumberRangeQuery query);
        void Visit(GuidEqualsQuery query);
        void Visit(NumberEqualsQuery query);
        void Visit(StringEqualsQuery query);
        void Visit(DateTimeEqualsQuery query);
        void Visit(DecimalEqualsQuery query);
        void Visit(DecimalRangeQuery query);
        void Visit(IsNullQuery query);
        void Visit(AllwaysQuery query);
        void Visit(VariableQuery query);
    }
}

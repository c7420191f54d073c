namespace Cyriren.Search
{
    /// <summary>
    /// Способ включения левой и правой границ в диапазонный поиск.
    /// </summary>
    public enum RangeLimitsInclusion
    {
        /// <summary>
        /// Включить значение.
        /// </summary>
        Included = 0,
        /// <summary>
        /// Не включать значение.
        /// </summary>
        Excluded = 1,
        /// <summary>
        /// Включить левую границу в диапазон. Правая не включается.
        /// </summary>
        LeftIncludedRightExcluded = 2,
        /// <summary>
        /// Не включать левую границу. Включить правую в диапазон.
        /// </summary>
        LeftExcludedRightIncluded = 3
    }

    /// <summary>
    /// Порядок сортировки.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// No explicit values are set here. On the wire the HTTP provider sends these by name, so
        /// renaming a member changes what is sent.
        /// </summary>
        Ascending,
        Descending
    }

    /// <summary>
    /// Правила разделения текста запроса поиска на термы (слова).
    /// </summary>
    public enum TermSplitRule
    {
        /// <summary>
        /// Автоматически в зависимости от состава входного текста.
        /// </summary>
        Auto,
        /// <summary>
        /// Специальное отделение слов по пробелам и знакам препинания.
        /// </summary>
        SpacesAndPunctuation,
        /// <summary>
        /// Отделение слов только по пробелам, все прочие знаки включаются в слова - сложнный случай.
        /// </summary>
        Spaces,
        /// <summary>
        /// Весь входной текст трактуется как одно слово.
        /// </summary>
        Solid,
    }

    /// <summary>
    /// Поле токена по которому, при необходимости выполняется сортировка
    /// </summary>
    public enum TokenSortField
    {
        /// <summary>
        /// Zero is the default, so an uninitialized field means no sort field.
        /// </summary>
        NotSpecified = 0,
        /// <summary>
        /// These explicit numbers fix the numeric values, but the HTTP provider still sends the
        /// member names.
        /// </summary>
        Id = 1,
        StringValue = 2,
        NumberValue = 3,
        DecimalValue = 4,
        DateTimeValue = 5,
        Statistic = 6
    }
}

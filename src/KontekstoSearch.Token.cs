using System;

namespace Cyriren.Search
{
    /// <summary>
    /// Предоставляет доступ к значениям - токенам
    /// </summary>
    public interface IToken
    {
        /// <summary>
        /// Айди токена
        /// </summary>
        long Id { get; }

        /// <summary>
        /// Айди значения токена
        /// </summary>
        long ValueId { get; }

        /// <summary>
        /// Имя
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Guid - значение токена
        /// </summary>
        Guid? GuidValue { get; }

        /// <summary>
        /// Цифровое значение токена
        /// </summary>
        long? NumberValue { get; }

        /// <summary>
        /// Дата- значение токена
        /// </summary>
        DateTime? DateTimeValue { get; }

        /// <summary>
        /// Дробное число - значение токена
        /// </summary>
        decimal? DecimalValue { get; }

        /// <summary>
        /// Строка - значение токена
        /// </summary>
        string StringValue { get; }

        /// <summary>
        /// Частота токена
        /// </summary>
        int Statistic { get; }
    }
}

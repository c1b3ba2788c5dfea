using System;

namespace ViewModel.Annotations
{
    /// <summary>
    ///     <para>
    ///     Indicates that the value of the marked element could be <c>null</c> sometimes,
    ///     so the check for <c>null</c> is necessary before its usage
    ///     </para>
    ///     <example><code>
    /// [CanBeNull] public object Test() { return null; }
    /// public void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>
    ///     <para>
    ///     Indicates that the value of the marked element could never be <c>null</c>
    ///     </para>
    ///     <example><code>
    /// [NotNull] public object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    ///     <para>
    ///     Indicates that the marked method builds string by format pattern and (optional) arguments.
    ///     Parameter, which contains format string, should be given in constructor.
    ///     The format string should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form
    ///     </para>
    ///     <example><code>
    /// [StringFormatMethod("message")]
    /// public void ShowError(string message, params object[] args) { /* do something */ }
    /// public void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in Format string
    /// }
    /// </code></example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <param name="formatParameterName">
        /// Specifies which parameter of an annotated method should be treated as format string
        /// </param>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            // The name is stored as given and must match a parameter of the annotated method;
            // nameof keeps it in step when that parameter is renamed.
            FormatParameterName = formatParameterName;
        }

        /// <summary>
        /// The private setter fixes the name once the attribute is constructed.
        /// </summary>
        [NotNull] public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked method raises PropertyChanged for the property named by its
    /// argument, or for the calling member when the argument is left out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}

namespace Zendera.Common.Util.Language {

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Helpers for INotifyPropertyChanged classes.
    /// </summary>
    public static class PropertyChangedUtils {

        /// <summary>
        /// Sets the field to the given value and raises the change event if the value differs. Works directly
        /// using the handler variable.
        ///
        /// This means it can be called in static context as well.
        ///
        /// Call with common parameters 'PropertyChangedUtils.ChangeAndNotify(PropertyChanged, this, ref field, value);'.
        /// </summary>
        public static bool ChangeAndNotify<T>(this PropertyChangedEventHandler handler, object sender, ref T field, T value,
            [CallerMemberName] string propertyName = null) {
            // The default comparer uses IEquatable<T> or Equals, so equal but distinct instances
            // count as unchanged and raise nothing.
            if (EqualityComparer<T>.Default.Equals(field, value)) {
                return false;
            }
            field = value;
            // The field is already stored when no one listens, and the result is still true.
            if (handler != null) {
                handler(sender, new PropertyChangedEventArgs(propertyName));
            }
            return true;
        }

        /// <summary>
        /// Parses the given expression and builds a handler for it. The handler only invokes the method, when
        /// it is called with the appropriate property.
        ///
        /// This allows you to propagate a change event based on the hierarchy in the instances.
        /// </summary>
        public static PropertyChangedEventHandler Handler<T>(Expression<Func<T>> propertyLambda, PropertyChangedEventHandler handler) {
            var propertyName = GetPropertyName(propertyLambda);
            return delegate (object sender, PropertyChangedEventArgs e) {
                // Listeners that pass a null or empty name to mean "all properties changed" do not
                // match, so such events are not passed on.
                if (e.PropertyName == propertyName) {
                    handler(sender, e);
                }
            };
        }

        /// <summary>
        /// Only a body that is a member access is accepted, so '() =&gt; a.B.C' yields "C" and a
        /// field access yields the field name; a method call or a boxed value type body fails here.
        /// </summary>
        private static string GetPropertyName<T>(Expression<Func<T>> propertyLambda) {
            MemberExpression me = propertyLambda.Body as MemberExpression;

            if (me != null) {
                return me.Member.Name;
            }
            throw new ArgumentException("Pass a lambda of the form: '() => Class.Property' or '() => object.Property'");
        }
    }
}

// Stand-in for the outside library LotusAPI (property-grid type converters and the value-range
// attribute), written from this project's callers.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace LotusAPI
{
    // Shows an object's properties as an expandable node in a property grid.
    public class AbeoTypeConverter : ExpandableObjectConverter
    {
    }
}

namespace LotusAPI.Controls.TypeConverter
{
    // Allowed range of a numeric property; ExpressionConverter holds typed values inside it.
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValueRangeAttribute : Attribute
    {
        public double Min { get; }
        public double Max { get; }

        public ValueRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    // Numeric property typed as an arithmetic expression ("2*3+1"), clamped into the property's
    // [ValueRange].
    public class ExpressionConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            double v = Convert.ToDouble(new System.Data.DataTable().Compute(s, null), CultureInfo.InvariantCulture);
            var range = context?.PropertyDescriptor?.Attributes.OfType<ValueRangeAttribute>().FirstOrDefault();
            if (range != null) v = System.Math.Max(range.Min, System.Math.Min(range.Max, v));
            var type = context?.PropertyDescriptor?.PropertyType ?? typeof(double);
            return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        }
    }

    // Shared by the point and range converters: the members written as "a, b[, c]".
    public abstract class MembersTypeConverter_<T> : ExpandableObjectConverter
    {
        protected abstract string[] Members { get; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s)) return base.ConvertFrom(context, culture, value);
            var parts = s.Split(new[] { ',', ';', '~' }, StringSplitOptions.RemoveEmptyEntries);
            object obj = Activator.CreateInstance(typeof(T));
            var names = Members.Where(m => typeof(T).GetProperty(m) != null).ToArray();
            for (int i = 0; i < names.Length && i < parts.Length; i++)
            {
                var p = typeof(T).GetProperty(names[i]);
                p.SetValue(obj, Convert.ChangeType(double.Parse(parts[i].Trim(), CultureInfo.InvariantCulture), p.PropertyType, CultureInfo.InvariantCulture));
            }
            return obj;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T)
                return string.Join(", ", Members.Select(m => typeof(T).GetProperty(m)).Where(p => p != null)
                    .Select(p => Convert.ToString(p.GetValue(value), CultureInfo.InvariantCulture)));
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class PointTypeConverter_<T> : MembersTypeConverter_<T>
    {
        protected override string[] Members => new[] { "X", "Y", "Z" };
    }

    public class RangeTypeConverter_<T> : MembersTypeConverter_<T>
    {
        protected override string[] Members => new[] { "Min", "Max" };
    }
}

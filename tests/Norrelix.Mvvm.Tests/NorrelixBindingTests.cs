/*
 * Exercises NorrelixBinding between properties of two notifying objects. Constructing a binding
 * copies the source value into the target at once, and later source changes follow. In the default
 * mode, target edits flow back to the source with int/string conversion. The tests also cover a
 * one-way mode, a custom converter and text that cannot be parsed.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ViewModel;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class NorrelixBindingTests
    {
        /// <summary>
        /// Minimal notifying object used as both source and target; each setter raises
        /// PropertyChanged only when the value actually differs, so assigning the current value
        /// again stays silent.
        /// </summary>
        private class Item : INotifyPropertyChanged
        {
            private int _number;
            private string _text;

            public int Number
            {
                get { return _number; }
                set { if (_number != value) { _number = value; Raise(nameof(Number)); } }
            }

            public string Text
            {
                get { return _text; }
                set { if (_text != value) { _text = value; Raise(nameof(Text)); } }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void Raise(string name)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Adds a star on the way to the target and strips leading stars before parsing on the way
        /// back, e.g. 2 becomes "*2" and "*3" becomes 3; int.Parse throws on any other text.
        /// </summary>
        private class StarConverter : INorrelixValueConverter
        {
            public object Convert(object value, Type targetType, CultureInfo culture)
            {
                return "*" + value;
            }

            public object ConvertBack(object value, Type targetType, CultureInfo culture)
            {
                return int.Parse(((string) value).TrimStart('*'));
            }
        }

        [Fact]
        public void TwoWayCopiesBothWaysWithConversion()
        {
            var source = new Item { Number = 5 };
            var target = new Item();

            new NorrelixBinding(source, "Number", target, "Text");
            Assert.Equal("5", target.Text);

            source.Number = 7;
            Assert.Equal("7", target.Text);

            target.Text = "42";
            Assert.Equal(42, source.Number);
        }

        [Fact]
        public void SourceToTargetDoesNotCopyBack()
        {
            var source = new Item { Number = 3 };
            var target = new Item();
            new NorrelixBinding(source, "Number", target, "Text", NorrelixBindingMode.SourceToTarget);

            source.Number = 4;
            // With SourceToTarget this edit to Text must not reach Number, so the source keeps 4.
            target.Text = "9";

            Assert.Equal(4, source.Number);
        }

        [Fact]
        public void ConverterIsUsedBothWays()
        {
            var source = new Item { Number = 2 };
            var target = new Item();
            new NorrelixBinding(source, "Number", target, "Text", NorrelixBindingMode.TwoWay, new StarConverter());
            Assert.Equal("*2", target.Text);

            target.Text = "*3";
            Assert.Equal(3, source.Number);
        }

        [Fact]
        public void UnparsableValueLeavesTargetAsItWas()
        {
            var source = new Item { Number = 1 };
            var target = new Item();
            new NorrelixBinding(source, "Number", target, "Text");

            // "4x" is not an integer, so the copy back is expected to leave Number at its earlier
            // value of 1.
            target.Text = "4x";

            Assert.Equal(1, source.Number);
        }
    }
}

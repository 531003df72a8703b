/*
 * Holds a linear gradient, made of a start point, an end point and a list of colour stops, and
 * converts it to and from a one-line text form. That text is what XML serialization stores in the
 * Value attribute: the getter calls ToString and the setter calls Parse, which runs TryParseEx.
 * TryParseEx reads the text with two small cursor helpers, Eat and Get, each of which cuts what it
 * consumed off the front of the remaining string. Parsed stops are put in ascending offset order.
 * Equality, cloning and direction classification all work on the three stored fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Layout.Types
{
    public class LinearGradientBrush : Brush
    {
        public LinearGradientBrush()
        {
        }

        /// <summary>
        /// The caller's list object is kept as the stop list, not a copy, so later changes the
        /// caller makes to that list show up in this brush.
        /// </summary>
        public LinearGradientBrush(List<GradientStop> gradientStops, Point startPoint, Point endPoint)
        {
            _gradientStops = gradientStops;
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        /// <summary>
        /// Field initializers have already run, so the setter clears and refills the default empty
        /// list. Text that does not parse throws from Parse.
        /// </summary>
        public LinearGradientBrush(string value)
        {
            ValueAsString = value;
        }

        [XmlIgnore]
        public override BrushType BrushType => BrushType.LinearGradient;

        [XmlIgnore]
        public Point StartPoint { get => _startPoint; set => _startPoint = value; }

        [XmlIgnore]
        public Point EndPoint { get => _endPoint; set => _endPoint = value; }

        [XmlIgnore]
        public List<GradientStop> GradientStops { get => _gradientStops; set => _gradientStops = value; }

        /// <summary>
        /// Two non-null brushes are equal when their start and end points match and their stops
        /// match one by one in list order. Two nulls are equal, and one null against a brush is
        /// not. The casts to object keep the null checks from calling this operator again.
        /// </summary>
        public static bool operator ==(LinearGradientBrush brush1, LinearGradientBrush brush2)
        {
            if (((object)brush1 != null) && ((object)brush2 != null))
            {
                if ((brush1.StartPoint != brush2.StartPoint) || (brush1.EndPoint != brush2.EndPoint))
                    return false;
                if (brush1.GradientStops.Count != brush2.GradientStops.Count)
                    return false;
                for (int i = 0 ; i < brush1.GradientStops.Count ; i++)
                {
                    if (brush1.GradientStops[i] != brush2.GradientStops[i])
                        return false;
                }
                return true;
            }
            else if (((object)brush1 == null) && ((object)brush2 == null))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gives the exact negation of ==, case by case, including the null cases.
        /// </summary>
        public static bool operator !=(LinearGradientBrush brush1, LinearGradientBrush brush2)
        {
            if (((object)brush1 != null) && ((object)brush2 != null))
            {
                if ((brush1.StartPoint != brush2.StartPoint) || (brush1.EndPoint != brush2.EndPoint))
                    return true;
                if (brush1.GradientStops.Count != brush2.GradientStops.Count)
                    return true;
                for (int i = 0 ; i < brush1.GradientStops.Count ; i++)
                {
                    if (brush1.GradientStops[i] != brush2.GradientStops[i])
                        return true;
                }
                return false;
            }
            else if (((object)brush1 == null) && ((object)brush2 == null))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Anything that is not a LinearGradientBrush, null included, is unequal. Otherwise the
        /// result comes from the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is LinearGradientBrush) && (this == (LinearGradientBrush)obj);
        }

        public void AddGradientStop(GradientStop gradientStop)
        {
            _gradientStops.Add(gradientStop);
        }

        public void RemoveGradientStop(GradientStop gradientStop)
        {
            _gradientStops.Remove(gradientStop);
        }

        /// <summary>
        /// Leading and trailing whitespace is trimmed from s before the match, and the match
        /// ignores case. On a miss, s stays trimmed but is otherwise unchanged.
        /// </summary>
        private static bool Eat(ref string s, string v)
        {
            s = s.Trim();
            if (s.StartsWith(v, StringComparison.OrdinalIgnoreCase))
            {
                s = s.Substring(v.Length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the characters before the first c into v and drops them and c from s. For
        /// example, s = "0,0), End" gives v = "0,0" and s = ", End", because the loop index has
        /// already moved past the delimiter when it stops. If c is absent, v holds the whole
        /// string, s is unchanged, and the result is false.
        /// </summary>
        private static bool Get(ref string s, char c, out string v)
        {
            v = "";
            int i = 0;
            bool found = false;
            for (; i < s.Length && !found; i++)
            {
                if (s[i] == c)
                    found = true;
                else
                    v += s[i];
            }
            if (found)
            {
                if (i < s.Length)
                    s = s.Substring(i);
                else
                    s = "";
            }
            return found;
        }

        [XmlAttribute(AttributeName = "Value")]
        public string ValueAsString
        {
            get
            {
                return ToString();
            }
            // Stores clones so this brush shares no Point or GradientStop with the parsed
            // template. Parsed stops replace the stops in the current list.
            set
            {
                LinearGradientBrush brushTemplate = Parse(value);
                StartPoint = brushTemplate.StartPoint.Clone();
                EndPoint = brushTemplate.EndPoint.Clone();
                GradientStops.Clear();
                foreach (GradientStop gradientStop in brushTemplate.GradientStops)
                {
                    GradientStops.Add(gradientStop.Clone());
                }
            }
        }

        public static LinearGradientBrush Parse(string value)
        {
            LinearGradientBrush result;
            if (TryParseEx(value, out result))
                return result;
            else
                throw new System.Exception("Invalid linear gradient brush");
        }

        /// <summary>
        /// The result is always assigned, even on failure, and then it may be partly filled. Point
        /// text inside the parentheses is read by the Point constructor, which throws on malformed
        /// numbers instead of returning false.
        /// </summary>
        public static bool TryParseEx(string value, out LinearGradientBrush result)
        {
            result = new LinearGradientBrush();
            
            value = value.Trim();

            // {LinearGradient StartPoint=(Point), EndPoint=(Point), GradientStops={(GradientStop), (GradientStop)...}}
            // StartPoint=(0,0), EndPoint=(1,1), GradientStops={(#FF000000, 0.0), (#FF0000FF, 1.0)}
            if (!Eat(ref value, "{LinearGradient")) return false;
            string point;
            string gradientStop;
            if (!Eat(ref value, "StartPoint")) return false;
            if (!Eat(ref value, "=")) return false;
            if (!Eat(ref value, "(")) return false;
            // Get removes the closing ')' as well, so the next Eat sees the comma that follows the
            // point.
            if (!Get(ref value, ')', out point)) return false;
            result.StartPoint = new Point(point);
            if (!Eat(ref value, ",")) return false;
            if (!Eat(ref value, "EndPoint")) return false;
            if (!Eat(ref value, "=")) return false;
            if (!Eat(ref value, "(")) return false;
            if (!Get(ref value, ')', out gradientStop)) return false;
            result.EndPoint = new Point(gradientStop);
            if (!Eat(ref value, ",")) return false;
            if (!Eat(ref value, "GradientStops")) return false;
            if (!Eat(ref value, "=")) return false;
            if (!Eat(ref value, "{")) return false;
            // Runs until the closing brace of the stop list has been eaten. An empty list "{}"
            // takes the else branch on the first pass.
            bool eatBrace = false;
            while (!eatBrace)
            {
                if (Eat(ref value, "("))
                {
                    gradientStop = "";
                    if (!Get(ref value, ')', out gradientStop)) return false;
                    GradientStop newGradientStop;
                    if (!GradientStop.TryParse(gradientStop, out newGradientStop))
                        return false;
                    // The insert index is the number of stops already held whose offset is less
                    // than or equal to the new one. The list therefore stays in ascending order,
                    // and equal offsets keep their input order. For example, with offsets 0.0 and
                    // 1.0 held, a new 0.5 gets index 1.
                    int index = 0;
                    foreach (GradientStop oldGradientStop in result.GradientStops)
                    {
                        if (oldGradientStop.Offset <= newGradientStop.Offset)
                            index++;
                    }
                    result.GradientStops.Insert(index, newGradientStop);
                    // A stop must be followed by a comma or by '}'. After a comma the loop also
                    // accepts '}', so a trailing comma such as "(a), }" is read without error.
                    if (!Eat(ref value, ","))
                    {
                        if (!Eat(ref value, "}"))
                            return false;
                        else
                            eatBrace = true;
                    }
                }
                else
                {
                    if (!Eat(ref value, "}"))
                        return false;
                    else
                        eatBrace = true;
                }
            }
            // This brace closes the brush. Text after it is not examined.
            if (!Eat(ref value, "}")) return false;
            return true;
        }
        public override string ToString()
        {
            return ToString(true);
        }

        /// <summary>
        /// Gives, for example, "{LinearGradient StartPoint=(0,0), EndPoint=(1,1),
        /// GradientStops={(s1), (s2)}}". The doubled braces in the format string yield single
        /// braces. The last stop is written without a trailing ", ".
        /// </summary>
        public string ToString(bool useFriendlyNames)
        {
            string value = string.Format("{{LinearGradient StartPoint=({0}), EndPoint=({1}), GradientStops={{", StartPoint, EndPoint);
            if (_gradientStops.Count > 0)
            {
                for (int i = 0 ; i < _gradientStops.Count - 1 ; i++)
                {
                    value += string.Format("({0}), ", _gradientStops[i].ToString(useFriendlyNames));
                }
                value += string.Format("({0})", _gradientStops[_gradientStops.Count - 1].ToString(useFriendlyNames));
            }
            // This is appended outside string.Format, so both braces appear literally: one closes
            // the stop list and one closes the brush.
            value += "}}";
            return value;
        }

        /// <summary>
        /// A deep copy: the points and every stop are cloned into a new list in the same order.
        /// </summary>
        public override object Clone()
        {
            LinearGradientBrush clonedBrush = new LinearGradientBrush();
            clonedBrush.StartPoint = StartPoint.Clone();
            clonedBrush.EndPoint = EndPoint.Clone();
            foreach (GradientStop gradientStop in GradientStops)
            {
                clonedBrush.AddGradientStop(gradientStop.Clone());
            }
            return clonedBrush;
        }

        /// <summary>
        /// Names the side or corner the gradient starts from. Equal Y values count as horizontal
        /// and equal X values as vertical. For example, the default (0,0) to (1,1) has both
        /// coordinates rising, so it gives TopLeft. If the start and end points coincide, the
        /// result is Right.
        /// </summary>
        public LinearGradientKind GetLinearGradientKind()
        {
            if (_startPoint.Y == _endPoint.Y)
            {
                if (_endPoint.X > _startPoint.X)
                    return LinearGradientKind.Left;
                else
                    return LinearGradientKind.Right;
            }
            else if (_startPoint.X == _endPoint.X)
            {
                if (_endPoint.Y > _startPoint.Y)
                    return LinearGradientKind.Top;
                else
                    return LinearGradientKind.Bottom;
            }
            else if (_startPoint.Y < _endPoint.Y)
            {
                if (_endPoint.X > _startPoint.X)
                    return LinearGradientKind.TopLeft;
                else
                    return LinearGradientKind.TopRight;
            }
            else if (_endPoint.X > _startPoint.X)
            {
                return LinearGradientKind.BottomLeft;
            }
            else
            {
                return LinearGradientKind.BottomRight;
            }

        }

        /// <summary>
        /// Defaults: a diagonal from (0,0) to (1,1) with no stops, so the list is never null unless
        /// a caller assigns null.
        /// </summary>
        private Point _startPoint = new Point(0.0, 0.0);
        private Point _endPoint = new Point(1.0, 1.0);
        private List<GradientStop> _gradientStops = new List<GradientStop>();
    }
}

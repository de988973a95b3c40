/*
 * Carries the space an axis needs for layout: its width, its label width, the longest label text,
 * whether labels collide, the side the axis sits on, how overlaps are handled, a truncated label
 * size and extra room for a scroll bar. The three constructors differ only in defaulting
 * TruncatedSize to SizeF.Empty and SrollBarWidth to 0. Empty and IsEmpty together define one
 * shared "nothing measured" value.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Axis
{
    /// <summary>
    ///  Contains the necessary information about space used by the axis.
    /// </summary>
    public struct AxisSpaceInfo
    {
        public float Width;
        public float LabelWidth;
        public SizeF TruncatedSize;
        public string MaxString;
        public bool Conflicted; // 레이블 겹침 여부
        public AxisSide Side;   // Y 축 방향
        public AutoLabelTypes OverlappedType;
        public float SrollBarWidth;   // 이 부분이 필요한 이유는 '바깥에 스크롤'이 구현되었기 때문에,
        //                               - 'imageList의 중첩 문제'가 발생하므로 border에 scroll의 여유 공간을 주어야 하기 때문이다.
        //							- 이 변수에 값을 할당해주지 않으면 디폴트 값인 0이 사용된다.

        public AxisSpaceInfo(float width, float labelWidth, string maxString, bool conflicted, AxisSide side, AutoLabelTypes overlappedType, System.Drawing.SizeF truncatedSize, float scrollBarWidth)
        {
            Width = width;
            LabelWidth = labelWidth;
            MaxString = maxString;
            Conflicted = conflicted;
            Side = side;
            OverlappedType = overlappedType;
            TruncatedSize = truncatedSize;
            SrollBarWidth = scrollBarWidth;
        }
        
        public AxisSpaceInfo(float width, float labelWidth, string maxString, bool conflicted, AxisSide side, AutoLabelTypes overlappedType, System.Drawing.SizeF truncatedSize)
        {
            Width = width;
            LabelWidth = labelWidth;
            MaxString = maxString;
            Conflicted = conflicted;
            Side = side;
            OverlappedType = overlappedType;
            TruncatedSize = truncatedSize;
            // A struct constructor here must assign every field before it returns, which is why
            // the defaults are written out in each constructor.
            SrollBarWidth = 0;
        }

        public AxisSpaceInfo(float width, float labelWidth, string maxString, bool conflicted, AxisSide side, AutoLabelTypes overlappedType)
        {
            Width = width;
            LabelWidth = labelWidth;
            MaxString = maxString;
            Conflicted = conflicted;
            Side = side;
            OverlappedType = overlappedType;
            TruncatedSize = System.Drawing.SizeF.Empty;
            SrollBarWidth = 0;
        }

        /// <summary>
        /// Gets an empty AxisSpaceInfo structure.
        /// </summary>
        public static AxisSpaceInfo Empty
        {
            get
            {
                // SrollBarWidth is left at the seven-argument constructor's default of 0.
                return new AxisSpaceInfo(0, 0, String.Empty, false, AxisSide.Left, AutoLabelTypes.NotOverlapped, SizeF.Empty);
            }
        }

        /// <summary>
        /// Indicates whether this instance of AxisSpaceInfo is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // The test leaves out SrollBarWidth, so a value with only a scroll-bar width set
                // still counts as empty. MaxString is compared with String.Empty, so a null
                // MaxString does not count as empty.
                return ((Width == 0) && (LabelWidth == 0) && (TruncatedSize == SizeF.Empty) && (MaxString == String.Empty)
                    && (Conflicted == false) && (Side == AxisSide.Left) && (OverlappedType == AutoLabelTypes.NotOverlapped));
            }
        }
    }
}

/*
 * Pairs a 4x4 double matrix, starting as identity, with an integer id starting at zero.
 */
using LotusAPI;
using System;

namespace WELDEFEN.Common
{
    public class KawasakiUF
    {
        public LotusAPI.Math.Matrix44d UFMatrix { get; set; } = LotusAPI.Math.Matrix44d.Eye();
        public int UFid { get; set; } = 0;
    }
}

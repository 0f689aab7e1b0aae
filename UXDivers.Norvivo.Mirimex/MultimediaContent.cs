/*
 * Describes one photo or audio item: identifier, title and file path.
 */
using System;

namespace UXDivers.Norvivo.Mirimex
{
    public class MultimediaContent
    {
        public long IdMultiContent { get; set; }
        public String Titolo { get; set; }
        public String PathFile { get; set; }
    }
}

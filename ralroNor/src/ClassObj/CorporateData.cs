/*
 * Builds a tree of nodes of one type, each with name, image, title and color, whose children sit
 * in Items.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class CorporateData
    {
        public CorporateData(string name, string image, string title, string color)
        {
            Name = name;
            Image = image;
            Title = title;
            Color = color;
            // Starts every node with an empty child list, so children can be added right after
            // construction.
            Items = new List<CorporateData>();
        }

        public string Color { get; set; }
        public string Image { get; set; }
        public List<CorporateData> Items { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
    }
}

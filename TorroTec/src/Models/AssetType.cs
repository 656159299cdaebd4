/*
 * Carries an asset type's id, name and remarks and the asset group it belongs to.
 */
using System;

namespace TorroTec.Models
{
    public class AssetType
    {
        public short AssetGroupId { get; set; }
        public string AssetTypeName { get; set; }
        public string Remarks { get; set; }
        public int AssetTypeId { get; set; }
    }
}

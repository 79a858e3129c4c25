// Stand-in for the host program's map view services (not available here): the shape-file layers and the highlight, kept and logged.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LANNOLOR.Amelia.Infrastructure.Interface;

namespace LANNOLOR.Amelia.MapView.Interface.Services
{
    public interface IMapViewLayers
    {
        List<string> GetNonDbSelectableLayerNames();
        string GetLayerFilePath(string layerName);
    }

    /// <summary>The shape-file layers on the map, in the order added; a layer's name is its file name without extension.</summary>
    public class MapViewLayers : IMapViewLayers
    {
        private readonly List<KeyValuePair<string, string>> _layers = new List<KeyValuePair<string, string>>();

        /// <summary>Adds the layer; a layer of the same name gets the new path in its place.</summary>
        public void AddLayer(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException("A layer needs a file path.", nameof(filePath));
            }
            string fullPath = Path.GetFullPath(filePath);
            string name = Path.GetFileNameWithoutExtension(fullPath);
            int index = IndexOf(name);
            var layer = new KeyValuePair<string, string>(name, fullPath);
            if (index >= 0)
            {
                _layers[index] = layer;
            }
            else
            {
                _layers.Add(layer);
            }
        }

        public bool RemoveLayer(string layerName)
        {
            int index = IndexOf(layerName);
            if (index < 0)
            {
                return false;
            }
            _layers.RemoveAt(index);
            return true;
        }

        public List<string> GetNonDbSelectableLayerNames()
        {
            return _layers.Select(l => l.Key).ToList();
        }

        /// <summary>The layer's file path, or null for an unknown layer.</summary>
        public string GetLayerFilePath(string layerName)
        {
            int index = IndexOf(layerName);
            return index < 0 ? null : _layers[index].Value;
        }

        private int IndexOf(string layerName)
        {
            return _layers.FindIndex(l => string.Equals(l.Key, layerName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public interface IMapViewAccessor
    {
        void HighlightNonDbFeatures(string layerName, List<string> featureIds, bool clearPrevious, bool zoomTo);
        void RemoveHighlight();
    }

    /// <summary>The map renderer is not here: this keeps what is highlighted and logs each change.</summary>
    public class MapViewAccessor : IMapViewAccessor
    {
        private readonly ILogService _log;

        public MapViewAccessor(ILogService log)
        {
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public string HighlightedLayer { get; private set; }
        public List<string> HighlightedFeatures { get; } = new List<string>();

        public void HighlightNonDbFeatures(string layerName, List<string> featureIds, bool clearPrevious, bool zoomTo)
        {
            if (clearPrevious || !string.Equals(HighlightedLayer, layerName, StringComparison.OrdinalIgnoreCase))
            {
                HighlightedFeatures.Clear();
            }
            HighlightedLayer = layerName;
            foreach (string id in featureIds ?? new List<string>())
            {
                if (!HighlightedFeatures.Contains(id))
                {
                    HighlightedFeatures.Add(id);
                }
            }
            _log.AddToView("Highlighted layer '" + layerName + "': feature(s) " + string.Join(", ", HighlightedFeatures)
                + (zoomTo ? " (zoomed to)" : string.Empty), TraceEventType.Information);
        }

        public void RemoveHighlight()
        {
            string layer = HighlightedLayer;
            HighlightedLayer = null;
            HighlightedFeatures.Clear();
            _log.AddToView(layer == null ? "Removed the highlight (none was shown)" : "Removed the highlight from layer '" + layer + "'",
                TraceEventType.Information);
        }
    }
}

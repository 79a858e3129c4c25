// Stand-in for the host program's result presenter (not available here): the list of result files the host has opened.
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Amelia.ResultView.Interface;

namespace LANNOLOR.Amelia.ResultView.Interface
{
    public class ResultFileInfo
    {
        public ResultFileInfo(string filePath)
        {
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
        }

        public string FilePath { get; }

        public override string ToString() => FilePath;
    }
}

namespace LANNOLOR.ResultPresenter.ResultDataService.Interface
{
    public interface IResultManagerService
    {
        IEnumerable<ResultFileInfo> GetAllTsFilesOpened();
    }

    public class ResultManagerService : IResultManagerService
    {
        private readonly List<ResultFileInfo> _files = new List<ResultFileInfo>();

        /// <summary>Opens an existing result file; opening one already open does nothing.</summary>
        public void Open(string filePath)
        {
            string fullPath = Path.GetFullPath(filePath);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("The result file does not exist.", fullPath);
            }
            if (!_files.Exists(f => string.Equals(f.FilePath, fullPath, StringComparison.OrdinalIgnoreCase)))
            {
                _files.Add(new ResultFileInfo(fullPath));
            }
        }

        public IEnumerable<ResultFileInfo> GetAllTsFilesOpened()
        {
            return _files.ToArray();
        }
    }
}

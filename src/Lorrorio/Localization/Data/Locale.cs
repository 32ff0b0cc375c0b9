/*
 * Holds a locale definition and its loaded data, reading the data through
 * LocalizationDataFileUtils with that definition, and disposing it on unload or Dispose.
 */
using System;

namespace Lorrorio.Localization.Data
{
    public class Locale : IDisposable
    {
        public LocaleDefinition Definition;
        private LocaleData _data;

        public Locale()
        {
            
        }

        public LocaleData Data
        {
            get { return _data; }
            set { _data = value; }
        }
        public void LoadData(string path)
        {
            // Replaces any earlier data without disposing it.
            _data = LocalizationDataFileUtils.ReadFromFile(path, Definition);
        }

        public void UnloadData()
        {
            // Later calls do nothing once the data is null, so Dispose after UnloadData does
            // nothing more.
            if(_data != null)
            {
                _data.Dispose();
                _data = null;
            }
        }

        public void Dispose()
        {
            UnloadData();
        }
    }
}

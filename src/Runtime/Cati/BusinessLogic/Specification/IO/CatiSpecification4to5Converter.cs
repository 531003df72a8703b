/*
 * Rescales the time values of a CATI specification read from a registry-format file, using a fixed
 * factor of 5 on import. Import loads the registry from the file and reads a specification from
 * it. Only a CatiSpecification is converted and returned; every other outcome yields null.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.Registry;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO
{
    public class CatiSpecification4to5Converter
    {
        /// <summary>
        /// Maps each value v to v*factor-(factor-1), so 1 stays 1 and each later step widens by
        /// factor; with factor 5, 541 becomes 2705-4 = 2701. Applied to both do-not-call bounds and
        /// to the start and end of every slice in every set.
        /// </summary>
        public static void Convert(ICatiSpecification specification, int factor)
        {
            specification.TimeZoneCollection.DoNotCallAfter *= factor;
            specification.TimeZoneCollection.DoNotCallAfter -= (factor - 1);
            specification.TimeZoneCollection.DoNotCallBefore *= factor;
            specification.TimeZoneCollection.DoNotCallBefore -= (factor - 1);
            foreach (var specificationTimeSliceSet in specification.TimeSliceCollection.Sets)
            {
                foreach (var specificationTimeSlice in specificationTimeSliceSet.Slices)
                {
                    specificationTimeSlice.StartTime = specificationTimeSlice.StartTime * factor;
                    specificationTimeSlice.StartTime -= (factor - 1);
                    specificationTimeSlice.EndTime = specificationTimeSlice.EndTime * factor;
                    specificationTimeSlice.EndTime -= (factor - 1);
                }
            }
        }

        public static ICatiSpecification Import(string fileName)
        {
            if (File.Exists(fileName))  
            {
                using (var sr = new FileStream(fileName, FileMode.Open))
                {
                    // Loading happens outside the try, so a failure while reading the stream
                    // reaches the caller instead of returning null.
                    var registry = new Register("");
                    registry.LoadFromStream(sr);
                    try
                    {
                        var reader =    new SpecificationRegistryReader(registry);
                        var spec = reader.ReadSpecification();

                        if (spec is CatiSpecification)
                        {
                            Convert(spec, 5);
                            return spec as CatiSpecification;

                        }
                        return null;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(" FAILED" + e);
                        return null;
                    }
                    
                }  
            }
            return null;
        }
    }
}

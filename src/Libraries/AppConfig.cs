/*
 * Builds an in-memory catalogue of code lists and data-field definitions from the static members
 * of the DATAFIELD and LIST types in DefaultSettings and from text files in the app package.
 * loadConfigurations is the entry point. It reads the field definitions by reflection and reads
 * every list. It stores both, plus a props dictionary holding VERSION, in the resources hashtable.
 * It then calls loadDataStructures, which copies them into typed fields and throws if any required
 * list is missing or empty. List files are read line by line, trimming each line and skipping
 * blank and '#'-prefixed lines. The getters and setters expose the resulting collections by
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using REMSView.Data;
using static REMSView.Properties.DefaultSettings;

namespace REMSView.Libraries
{
	/// <summary>
	/// Application Configuration values.
	/// </summary>
	public class AppConfig
	{
		/// <summary>
		/// After loadConfigurations this holds "props", "datadef" and "lists", plus one
		/// "DATAFIELD.&lt;name&gt;" key per field definition whose value is that same string.
		/// </summary>
		private Hashtable resources = new Hashtable();      // hashtable of all properties and their values
		/// <summary>
		/// Maps each list name to an ArrayList of lines, except "ORGCODE", which maps to a
		/// Dictionary&lt;string, string&gt; of code to name.
		/// </summary>
		private Hashtable allLists = new Hashtable();		// hashtable of all lists and their values
		/// <summary>
		/// Maps each DATAFIELD nested type name to the DataField built from its members.
		/// </summary>
		private Hashtable fieldDefns = new Hashtable();		// hashtable of data field properties.
		private ArrayList factypeList = new ArrayList();
		private ArrayList occupationList = new ArrayList();
		/// <summary>
		/// Maps 7-character organization code to organization name; organizationList is rebuilt
		/// from its keys.
		/// </summary>
		private Dictionary<string, string> organizationMap = new Dictionary<string, string>();
		private ArrayList organizationList = new ArrayList();
		private ArrayList monStatusList = new ArrayList();
		private ArrayList oldMonStatusList = new ArrayList();
		private ArrayList radionuclideList = new ArrayList();
		private ArrayList measurementList = new ArrayList();
		private ArrayList idtypeList = new ArrayList();
		private ArrayList operationPhaseList = new ArrayList();
		private ArrayList exposureTypeList = new ArrayList();
		private ArrayList exposureList = new ArrayList();

		public bool appConfigured = false;
		/// <summary>
		/// Created anew by each loadConfigurations call and stored in resources under "props".
		/// </summary>
		private Dictionary<String, Object> props;

		public AppConfig()
		{
		}

		/// <summary>
		/// Add application configuration properties and data list to a Hashtable.
		/// </summary>
		public void loadConfigurations()
        {
			Hashtable answer = new Hashtable();
			// VERSION comes from DefaultSettings through the using static directive.
			props = new Dictionary<string, Object>();
			props.Add("VERSION", VERSION);

			// data fields
			this.fieldDefns = this.loadDataFieldDefs();
			
			// load all lists
			answer = this.loadLists();

			// install data objects.
			this.resources.Add("props", this.props);
			// Hashtable.Add throws ArgumentException on an existing key, so loadConfigurations can
			// run only once per instance; loadDataFieldDefs above adds its "DATAFIELD." keys the
			// same way.
			this.resources.Add("datadef", this.fieldDefns);
			this.resources.Add("lists", answer);

			// Must follow the three Adds, because loadDataStructures reads everything back out of
			// resources rather than from local variables.
			this.loadDataStructures();			

			return;
		}

		// load tables from full resource list	
		public void loadDataStructures()
		{

			// Install list Hashtable
			this.allLists = (Hashtable) resources["lists"];
			// The Hashtable indexer returns null for a missing key, so calling loadDataStructures
			// before loadConfigurations ends here with this exception.
			if (allLists == null)
			{
				throw new Exception("FATAL ERROR: data list not found.");
			}

			// Install fields Hashtable
			fieldDefns = (Hashtable) resources["datadef"];
			if(fieldDefns == null)
			{
				throw new Exception("FATAL ERROR: data definitions not found");
			}

			// install Facility Type codes
			this.factypeList = (ArrayList) allLists["FACTYPE"];

			// install Occupation codes
			this.occupationList = (ArrayList) allLists["OCCUPATION"];

			// install Organization Codes list
			this.organizationMap = (Dictionary<string, string>) allLists["ORGCODE"];

			// install Monitor status codes
			this.monStatusList = (ArrayList) allLists["MONSTATUS"];

			// install Old Monitor codes
			this.oldMonStatusList = (ArrayList) allLists["OLDMONSTATUS"];

			// install Radionuclide codes
			this.radionuclideList = (ArrayList) allLists["RADIONUCLIDE"];

			// install Dose Measurment codes
			this.measurementList = (ArrayList) allLists["MEASUREMENT"];

			// install Operation Phase codes
			this.operationPhaseList = (ArrayList) allLists["PHASE"];

			// install ID Type codes
			this.idtypeList = (ArrayList) allLists["IDTYPE"];

			// install Exposure Type codes
			this.exposureTypeList = (ArrayList) allLists["EXPOSURETYPE"];

			// load facility type list
			if(this.factypeList == null || this.factypeList.Count <= 0)
			{
				// Checks run only after all the assignments above, so when one throws, the fields
				// already assigned keep whatever was read, including nulls. loadLists leaves out
				// any list that came back empty, so an empty list file is reported here as "not
				// found".
				throw new Exception("FATAL ERROR: Facility Type Code list not found.");
			}

			// load occupation list
			if (this.occupationList == null || this.occupationList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Occupation list not found.");
			}

			// load organization list
			if (this.organizationMap == null || this.organizationMap.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Organization list not found.");
			}

			// Load monitor status list
			if (this.monStatusList == null || this.monStatusList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Monitor Status list not found.");
			}

			// Load old monitor status list
			if (this.oldMonStatusList == null || this.oldMonStatusList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Old Monitor Status list not found.");
			}

			// Load radionuclide list
			if (this.radionuclideList == null || this.radionuclideList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Radionuclide list not found.");
			}

			// Load measurement list
			if (this.measurementList == null || this.measurementList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Dose Measurement Code list not found.");
			}

			// Load operation phase list
			if (this.operationPhaseList == null || this.operationPhaseList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Facility Phase of Operation list not found.");
			}

			// Load ID Type codes
			if (this.idtypeList == null || this.idtypeList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: ID Type Codes list not found.");
			}

			// Load exposure type codes
			if (this.exposureTypeList == null || this.exposureTypeList.Count <= 0)
			{
				throw new Exception("FATAL ERROR: Exposure Type Codes list not found.");
			}

			// Create balance of organization codes as a separate list
			this.organizationList = new ArrayList();
			// The list is rebuilt from scratch on every call so that it matches the current map
			// keys.
			foreach(String orgcode in this.organizationMap.Keys)
			{
				this.organizationList.Add(orgcode);
			}

			return;
		}

		// load data field definitions
		public Hashtable loadDataFieldDefs()
        {
			// Capacity 30 and load factor 0.75 only set the initial sizing; the table grows past
			// 30 entries as needed.
			Hashtable answer = new Hashtable(30, 0.75f);	// answer to be returned.
			ArrayList fieldNames = new ArrayList();

			// get the list fields from properties class
			Type dataFieldType = typeof(REMSView.Properties.DefaultSettings.DATAFIELD);
			// GetMembers returns public members only, so only public nested types of DATAFIELD
			// become field definitions.
			MemberInfo[] dataFieldMIs = dataFieldType.GetMembers();

			for(int i = 0; i < dataFieldMIs.Length; i++)
            {
				// ReflectedType is the DATAFIELD type the members were obtained from, so the name
				// test holds for every member and only the nested-type test does the filtering.
				if(dataFieldMIs[i].MemberType == MemberTypes.NestedType && dataFieldMIs[i].ReflectedType.Name.Contains("DATAFIELD"))
                {
					// This Add throws on a repeated call for the same instance, because the key is
					// already present.
					this.resources.Add("DATAFIELD." + dataFieldMIs[i].Name, "DATAFIELD." + dataFieldMIs[i].Name);

					// add list name to used lists
					fieldNames.Add(dataFieldMIs[i].Name);

					answer.Add(dataFieldMIs[i].Name, this.getDataFieldParameters(dataFieldMIs[i].Name));
                }
            }

			// fieldNames is never null here; this throws when DATAFIELD has no public nested
			// types.
			if (fieldNames == null || fieldNames.Count <= 0)
			{
				throw new Exception("Data field definitions not found in the properties file.");
			}

			return answer;
		}

        /// <summary>
        /// Reads the public static members of one DATAFIELD nested type and copies those named
        /// TYPE, FORMAT, REQUIRED, NDX, LEN, MIN, MAX or CONTINUE, matched case-insensitively, into
        /// a new DataField. Parameters that are absent keep the DataField defaults.
        /// </summary>
        private DataField getDataFieldParameters(String fieldName)
        {
			string mi_name = null;
			string pvalue = null;
			DataField datafield = new DataField();

			// get the DATAFIELD container type
			Type dataType = typeof(REMSView.Properties.DefaultSettings.DATAFIELD);

			// get nested class for reference
			Type fieldType = dataType.GetNestedType(fieldName);

			// get field parameters for individual DATAFIELD
			MemberInfo[] mis = fieldType.GetMembers();

			// iterate through DATAFIELD object to get parameters.
			for (int i = 0; i < mis.Length; i++)
			{
				mi_name = mis[i].Name;
				switch (mis[i].MemberType)
				{
					case MemberTypes.Field:
						// GetValue(null) reads a static member; a value that is not a string makes
						// the cast throw InvalidCastException. For other member kinds, such as
						// methods, pvalue keeps the previous value, but those names match no
						// parameter below.
						pvalue = (string)((FieldInfo)mis[i]).GetValue(null);
						break;
					case MemberTypes.Property:
						pvalue = (string)((PropertyInfo)mis[i]).GetValue(null);
						break;
				}

				// save parameter values to DataField instance
				if (mi_name.ToUpperInvariant().Equals("TYPE"))
                {
					datafield.setDataType(pvalue);
                }

				if (mi_name.ToUpperInvariant().Equals("FORMAT"))
				{
					datafield.setFormat(pvalue);
				}

				if (mi_name.ToUpperInvariant().Equals("REQUIRED"))
				{
					// Only "yes" in any letter case sets required; "Yes" gives true, while "Y",
					// any other text or null gives false.
					if(pvalue != null && pvalue.ToUpperInvariant().Equals("YES"))
                    {
						datafield.setRequired(true);
					}
					else
                    {
						datafield.setRequired(false);
					}
				}

				if (mi_name.ToUpperInvariant().Equals("NDX") && pvalue != null)
				{
					// Int32.Parse throws FormatException for non-numeric text, so a value such as
					// "12" gives 12 but "12a" stops the whole configuration load.
					datafield.setIndex(Int32.Parse(pvalue));
				}

				if (mi_name.ToUpperInvariant().Equals("LEN") && pvalue != null)
				{
					datafield.setFieldLength(Int32.Parse(pvalue));
				}

				if (mi_name.ToUpperInvariant().Equals("MIN") && pvalue != null)
				{
					datafield.setMinValue(Int32.Parse(pvalue));
				}

				if (mi_name.ToUpperInvariant().Equals("MAX") && pvalue != null)
				{
					datafield.setMaxValue(Int32.Parse(pvalue));
				}

				if (mi_name.ToUpperInvariant().Equals("CONTINUE") && pvalue != null)
				{
					datafield.setContinued(pvalue);
				}
			}

			// install fieldname value
			datafield.setFieldname(fieldName);

			return datafield;
		}

		/// <summary>
		///  add lists to a hashtable
		/// </summary>
		public Hashtable loadLists()
        {
			
			string mi_name = null;
			// Maps each LIST member name to its loaded collection; only non-empty results are
			// added.
			Hashtable answer = new Hashtable(10, 0.75f);
			
			Dictionary<string, string> orgCodes = null;
			ArrayList thelist = null;

			Type list_type = typeof(REMSView.Properties.DefaultSettings.LIST);
			// Members that are not fields or properties, such as inherited methods, give
			// getDataList no file name, so they produce an empty list that is never added.
			MemberInfo[] listMembers = list_type.GetMembers();

            for (int i = 0; i < listMembers.Length; i++)
            {
				mi_name = listMembers[i].Name;
				if (mi_name != null && mi_name.Length > 0)
				{
					// Organization and radionuclide codes have readers of their own; every other
					// list is read from the file name stored in its LIST member.
					if (mi_name.Equals("ORGCODE"))
					{
						// The ORGCODE file is parsed into code/name pairs rather than plain lines,
						// so it bypasses getDataList.
						orgCodes = this.getOrgCodes();
						if (orgCodes != null && orgCodes.Count > 0)
						{
							answer.Add(mi_name, orgCodes);
						}
					}
					else if(mi_name.Equals("RADIONUCLIDE"))
                    { 
						thelist = this.getRadCodes();
						if(thelist != null && thelist.Count > 0)
                        {
							answer.Add(mi_name, thelist);
                        }
					}
					else
					{
						thelist = getDataList(mi_name);
						if (thelist != null && thelist.Count > 0)
						{
							answer.Add(mi_name, thelist);
						}
					}
				}
            }

			return answer;
		}

		/// <summary>
		/// Looks up the LIST member named listName, treats its static string value as a package
		/// file name and returns the file's trimmed, non-comment lines in file order, duplicates
		/// included. It returns an empty list when there is no file name.
		/// </summary>
		private ArrayList getDataList(String listName)
		{
			string line = null;
			string propertyFile = null;

			ArrayList answer = new ArrayList();

			// Names come from LIST.GetMembers, so at least one match exists; for an overloaded
			// name only the first member is used.
			MemberInfo[] mis = typeof(REMSView.Properties.DefaultSettings.LIST).GetMember(listName);

			// There should be only one propery name with the listName
			// Value should be a file name
			switch (mis[0].MemberType)
			{
				case MemberTypes.Field:
					propertyFile = (String)((FieldInfo)mis[0]).GetValue(null);
					break;
				case MemberTypes.Property:
					propertyFile = (String)((PropertyInfo)mis[0]).GetValue(null);
					break;
			}

			if (!String.IsNullOrEmpty(propertyFile))
			{
				try
				{
					// Result blocks until the package file is open; a failure while opening
					// surfaces as an AggregateException wrapping the underlying error.
					using (System.IO.Stream theStream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(propertyFile).Result)
					using (System.IO.StreamReader reader = new System.IO.StreamReader(theStream))
					{
						line = reader.ReadLine();
						while (line != null)
						{
							// skip comments and empty lines
							line = line.Trim();
							// Trimming comes first, so "  # note" is skipped as a comment and " AB
							// " is stored as "AB".
							if (!line.StartsWith("#") && !String.IsNullOrEmpty(line))
							{
								answer.Add(line);
							}

							line = reader.ReadLine();
						}

						reader.Close();
					}
				}
				catch (System.IO.IOException this_exception)
				{
					throw (this_exception);
				}

			}

			return answer;
		}

		/// <summary>
		/// Reads the file named by LIST.ORGCODE into a dictionary, taking the first 7 characters of
		/// each line as the code and the trimmed rest as the name.
		/// </summary>
		private Dictionary<string, string> getOrgCodes()
		{
			string organizationCode = null;
			string organizationName = null;
			string line = null;
			string propertyFile = null;

			Dictionary<string, string> hm = new Dictionary<string, string>();

			propertyFile = LIST.ORGCODE;

			if (!String.IsNullOrEmpty(propertyFile))
			{
				try
				{
					using (System.IO.Stream theStream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(propertyFile).Result)
					using (System.IO.StreamReader reader = new System.IO.StreamReader(theStream))
					{
						line = reader.ReadLine();
						while (line != null)
						{
							// skip comments and empty lines
							line = line.Trim();
							if (!line.StartsWith("#") && !String.IsNullOrEmpty(line))
							{
								// Lines shorter than 7 characters after trimming are dropped. For
								// example, "1234567 Name" gives code "1234567" and name "Name",
								// and "1234567" alone gives an empty name.
								if (line.Length >= 7)
								{
									organizationCode = line.Substring(0, 7);
									if (line.Length > 7)
									{
										organizationName = line.Substring(7).Trim();
									}
									else
                                    {
										organizationName = "";
                                    }

									// The first line with a given code wins, and later duplicates
									// are ignored.
									if (!hm.ContainsKey(organizationCode))
									{
										hm.Add(organizationCode, organizationName);
									}
								}
							}

							line = reader.ReadLine();
						}

						reader.Close();
					}
				}
				catch (System.IO.IOException this_exception)
				{
					throw (this_exception);
				}

			}

			return hm;
		}

		/// <summary>
		/// Uses the same line filtering as getDataList, but reads the file named by
		/// LIST.RADIONUCLIDE directly.
		/// </summary>
		private ArrayList getRadCodes()
		{
			String line = "";

			string propertyFile = null;
			ArrayList answer = new ArrayList();

			propertyFile = LIST.RADIONUCLIDE;

			if (!String.IsNullOrEmpty(propertyFile))
			{
				try
				{
					using (System.IO.Stream theStream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(propertyFile).Result)
					using (System.IO.StreamReader reader = new System.IO.StreamReader(theStream))
					{
						line = reader.ReadLine();
						while (line != null)
						{
							// skip comments and empty lines
							line = line.Trim();
							if (!line.StartsWith("#") && !String.IsNullOrEmpty(line))
							{
								answer.Add(line);
							}

							line = reader.ReadLine();
						}
					}
				}
				catch (System.IO.IOException this_exception)
				{
					throw (this_exception);
				}
			}

			return answer;
		}

		public Hashtable getFieldDefns()
		{
			// The getters return the stored references themselves, so changes a caller makes to a
			// returned collection are visible through this object.
			return this.fieldDefns;
		}

		public void setFieldDefns(Hashtable fieldDefns)
		{
			this.fieldDefns = fieldDefns;
		}

		public ArrayList getFactypeList()
		{
			return this.factypeList;
		}

		public void setFactypeList(ArrayList factypeList)
		{
			this.factypeList = factypeList;
		}

		public ArrayList getMonStatusList()
		{
			return this.monStatusList;
		}

		public void setMonStatusList(ArrayList monStatusList)
		{
			this.monStatusList = monStatusList;
		}

		public ArrayList getOccupationList()
		{
			return this.occupationList;
		}

		public void setOccupationList(ArrayList occupationList)
		{
			this.occupationList = occupationList;
		}

		public ArrayList getOldMonStatusList()
		{
			return this.oldMonStatusList;
		}

		public void setOldMonStatusList(ArrayList oldMonStatusList)
		{
			this.oldMonStatusList = oldMonStatusList;
		}

		public ArrayList getOrganizationList()
		{
			return this.organizationList;
		}

		public void setOrganizationList(ArrayList organizationList)
		{
			this.organizationList = organizationList;
		}

		public Dictionary<string, string> getOrganizationMap()
		{
			return this.organizationMap;
		}

		public void setOrganizationMap(Dictionary<String, string> organizationMap)
		{
			// Replacing the map does not rebuild organizationList; that happens only in
			// loadDataStructures.
			this.organizationMap = organizationMap;
			return;
		}

		public ArrayList getRadionuclideList()
		{
			return this.radionuclideList;
		}

		public void setRadionuclideList(ArrayList radionuclideList)
		{
			this.radionuclideList = radionuclideList;
		}

		public ArrayList getIdtypeList()
        {
			return this.idtypeList;
        }

		public void setIdtypeList(ArrayList idtypeList)
        {
			this.idtypeList = idtypeList;
        }

		public ArrayList getMeasurementList()
		{
			return this.measurementList;
		}

		public void setMeasurementList(ArrayList measurementList)
		{
			this.measurementList = measurementList;
		}

		public ArrayList getOperationPhaseList()
		{
			return this.operationPhaseList;
		}

		public void setOperationPhaseList(ArrayList phaseList)
		{
			this.operationPhaseList = phaseList;
		}

		public ArrayList getExposureTypeList()
		{
			return this.exposureTypeList;
		}

		public void setExposureTypeList(ArrayList exposuretypeList)
		{
			this.exposureTypeList = exposuretypeList;
		}
	}
}

using System.IO;
using Xunit;

namespace Drarotro.Look.Tests
{
	/// <summary>
	/// A small schedule exported as P6 XML: one project with three WBS nodes, four activities
	/// linked finish-to-start, two resources and their assignments.
	/// </summary>
	static class P6File
	{
		public const string Xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<PCBusinessObjects>
  <Resource><ObjectId>501</ObjectId><Id>ENG</Id><Name>Engineer</Name></Resource>
  <Resource><ObjectId>502</ObjectId><Id>CRW</Id><Name>Crew</Name></Resource>
  <Project>
    <ObjectId>1</ObjectId><Id>PLANT</Id><Name>Plant upgrade</Name>
    <DataDate>2024-03-04T08:00:00</DataDate>
    <StartDate>2024-03-04T08:00:00</StartDate><FinishDate>2024-05-17T17:00:00</FinishDate>
    <WBS><ObjectId>10</ObjectId><ProjectObjectId>1</ProjectObjectId><Code>PLANT</Code><Name>Plant</Name></WBS>
    <WBS><ObjectId>11</ObjectId><ParentObjectId>10</ParentObjectId><ProjectObjectId>1</ProjectObjectId><Code>DES</Code><Name>Design</Name></WBS>
    <WBS><ObjectId>12</ObjectId><ParentObjectId>10</ParentObjectId><ProjectObjectId>1</ProjectObjectId><Code>BLD</Code><Name>Build</Name></WBS>
    <Activity><ObjectId>101</ObjectId><Id>A1000</Id><Name>Survey</Name><ProjectObjectId>1</ProjectObjectId><WBSObjectId>11</WBSObjectId>
      <StartDate>2024-03-04T08:00:00</StartDate><FinishDate>2024-03-15T17:00:00</FinishDate></Activity>
    <Activity><ObjectId>102</ObjectId><Id>A1010</Id><Name>Drawings</Name><ProjectObjectId>1</ProjectObjectId><WBSObjectId>11</WBSObjectId>
      <StartDate>2024-03-18T08:00:00</StartDate><FinishDate>2024-04-05T17:00:00</FinishDate></Activity>
    <Activity><ObjectId>103</ObjectId><Id>A1020</Id><Name>Foundations</Name><ProjectObjectId>1</ProjectObjectId><WBSObjectId>12</WBSObjectId>
      <StartDate>2024-04-08T08:00:00</StartDate><FinishDate>2024-04-26T17:00:00</FinishDate></Activity>
    <Activity><ObjectId>104</ObjectId><Id>A1030</Id><Name>Assembly</Name><ProjectObjectId>1</ProjectObjectId><WBSObjectId>12</WBSObjectId>
      <StartDate>2024-04-29T08:00:00</StartDate><FinishDate>2024-05-17T17:00:00</FinishDate></Activity>
    <Relationship><ObjectId>201</ObjectId><PredecessorActivityObjectId>101</PredecessorActivityObjectId><SuccessorActivityObjectId>102</SuccessorActivityObjectId><Type>Finish to Start</Type><Lag>0</Lag></Relationship>
    <Relationship><ObjectId>202</ObjectId><PredecessorActivityObjectId>102</PredecessorActivityObjectId><SuccessorActivityObjectId>103</SuccessorActivityObjectId><Type>Finish to Start</Type><Lag>0</Lag></Relationship>
    <Relationship><ObjectId>203</ObjectId><PredecessorActivityObjectId>103</PredecessorActivityObjectId><SuccessorActivityObjectId>104</SuccessorActivityObjectId><Type>Finish to Start</Type><Lag>0</Lag></Relationship>
    <ResourceAssignment><ObjectId>301</ObjectId><ActivityObjectId>101</ActivityObjectId><ResourceObjectId>501</ResourceObjectId></ResourceAssignment>
    <ResourceAssignment><ObjectId>302</ObjectId><ActivityObjectId>103</ActivityObjectId><ResourceObjectId>502</ResourceObjectId></ResourceAssignment>
  </Project>
</PCBusinessObjects>";

		public static string Write(string content)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, content);
			return path;
		}
	}
}

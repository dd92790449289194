<%-- Stand-in for the bank's Subject Directory server: answers from App_Data/Subjects.xml (code in SubjectDirectory.asmx.cs). --%>
<%@ WebService Language="C#" Class="Stubs.SubjectDirectory.SubjectDirectoryServer, SubjectDirectory.Stub" %>

<%@ WebService Class="SubjebelleTix.WebService.SubjebelleTixService, SubjebelleTix.WebService" %>

-- Self-service portal: performance reviews (PerformenceManagement, PerformenceSystemManagement; the portal's
-- EmployeePerformence pages).

-- A review form: the review structure it follows, whom it applies to, its review period and the windows for goal
-- setting, self-assessment and the manager's assessment, and the defaults each goal a manager sets takes over.
ALTER TABLE Perform_ReviewForm ADD ReviewStructureId int;
ALTER TABLE Perform_ReviewForm ADD CompanyId int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DepartmentId int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD CategoryId int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD LocationId int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DesignationId int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD ApplicableYear int;
ALTER TABLE Perform_ReviewForm ADD ReviewPeriodBeginMonth datetime;
ALTER TABLE Perform_ReviewForm ADD ReviewPeriodEndMonth datetime;
ALTER TABLE Perform_ReviewForm ADD GoalSettingsBeginDate datetime;
ALTER TABLE Perform_ReviewForm ADD GoalSettingsEndDate datetime;
ALTER TABLE Perform_ReviewForm ADD SelfAssesmentBeginDate datetime;
ALTER TABLE Perform_ReviewForm ADD SelfAssesmentEndDate datetime;
ALTER TABLE Perform_ReviewForm ADD ManagerAssesmentBeginDate datetime;
ALTER TABLE Perform_ReviewForm ADD ManagerAssesmentEndDate datetime;
ALTER TABLE Perform_ReviewForm ADD DefaultCompetencyRepositaryId int;
ALTER TABLE Perform_ReviewForm ADD DefaultRatingScaleId int;
ALTER TABLE Perform_ReviewForm ADD DefaultIsBelongToTotalRating int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsBelongToSelf int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsBelongtoManager int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsBelongToDirectReportee int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsBelongToPeerEmployee int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsConsiderEmployeeRatingInFinalTotal int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsConsiderPrimaryManagerRatingInFinalTotal int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsConsiderSecondaryManagerRatingInFinalTotal int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsConsiderPeerEmployeeRatingInFinalTotal int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD DefaultIsConsiderDirectReporteeInFinalTotal int DEFAULT 0;
ALTER TABLE Perform_ReviewForm ADD SetParametersInQuestion bit DEFAULT 0;

ALTER TABLE Perform_CompetencyRepositary ADD CompetencyDescription nvarchar(1000);

-- Who reviews whom and how often (ReviewPeroid Monthly, Quarterly, Semi Annually or Annually).
CREATE TABLE Perform_ReviewStructure (
    ReviewStructureId int IDENTITY(1,1) PRIMARY KEY,
    ReviewStructureName nvarchar(200),
    ReviewPeroid nvarchar(50),
    IsEmployeeReviewHimself int DEFAULT 0,
    NumberOfDaysFormCloseEmployee int DEFAULT 0,
    IsManagerReviewEmployee int DEFAULT 0,
    IsIncludePrimaryManager int DEFAULT 0,
    IsIncludeSecondaryManager int DEFAULT 0,
    NumberOfDaysFormCloseManager int DEFAULT 0,
    IsReviewPeerEmployee int DEFAULT 0,
    IsDirectEmployeeReviewManager int DEFAULT 0,
    NumberOfDaysFormCloseDirectReportee int DEFAULT 0,
    FormOpenDay int DEFAULT 0,
    IsMakeAnnonymousManager int DEFAULT 0,
    IsMakeAnnonymousEmployee int DEFAULT 0
);

-- The goals (questions) of a review form, each with its weightage spread over the stars of its rating scale.
CREATE TABLE Perform_ReviewFormQuestionaire (
    ReviewFormQuestionaireId int IDENTITY(1,1) PRIMARY KEY,
    ReviewFormId int,
    QuestionTitle nvarchar(500),
    CompetencyRepositaryId int,
    Question nvarchar(4000),
    QuestionDescription nvarchar(4000),
    IsBelongToTotalRating int DEFAULT 0,
    Weightage decimal(18,2),
    RatingScaleId int,
    IsBelongToSelf int DEFAULT 0,
    IsBelongtoManager int DEFAULT 0,
    IsBelongToDirectReportee int DEFAULT 0,
    IsBelongToPeerEmployee int DEFAULT 0,
    PerStarWeightage decimal(18,4),
    IsConsiderEmployeeRatingInFinalTotal int DEFAULT 0,
    IsConsiderPrimaryManagerRatingInFinalTotal int DEFAULT 0,
    IsConsiderSecondaryManagerRatingInFinalTotal int DEFAULT 0,
    IsConsiderPeerEmployeeRatingInFinalTotal int DEFAULT 0,
    IsConsiderDirectReporteeRatingInFinalTotal int DEFAULT 0,
    SectionId int
);

-- One rating to give: the employee reviewed (MainEmployeeId), the goal, who rates (EmployeeId, ManagerId 0 for
-- the employee himself) as which participant (Self, PrimaryManager, SecondaryManager, DirectReportee,
-- PeerEmployee), the review period; LastUpdatedon stays empty until the rating is saved.
CREATE TABLE Perform_EmployeesPerformReview (
    EmployeesPerformReviewId int IDENTITY(1,1) PRIMARY KEY,
    MainEmployeeId int,
    ReviewFormId int,
    ReviewFormQuestionaireId int,
    EmployeeId int,
    ManagerId int DEFAULT 0,
    ParticipantType nvarchar(50),
    ReviewPeroidFromDate datetime,
    ReviewPeroidToDate datetime,
    Description nvarchar(4000),
    GivenStarRating int DEFAULT 0,
    GivenRating decimal(18,4) DEFAULT 0,
    RatingDescription nvarchar(1000),
    FullFileName nvarchar(500),
    LastUpdatedon datetime
);

-- The performance module's settings (one row).
CREATE TABLE Perform_MasterSettings (
    RemindBeforeEmployee int DEFAULT 0,
    RemindAfterEmployee int DEFAULT 0,
    RemindBeforeManager int DEFAULT 0,
    RemindAfterManager int DEFAULT 0,
    MonthlyCycleMonth nvarchar(50),
    QuartelyCycleMonth nvarchar(50),
    SemiAnnualCycleMonth nvarchar(50),
    AnnualCycleMonth nvarchar(50),
    IsAnonymousDirePeerEmployee int DEFAULT 0,
    IsAssignGoalByManager int DEFAULT 0
);
INSERT INTO Perform_MasterSettings DEFAULT VALUES;
